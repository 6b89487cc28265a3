/*
 * Holds the serializable widget references and Show/Hide logic for several menus: the ecto tank,
 * city selection, hunter creation, battle log, savegame, game-over and zoom panels. Each class
 * toggles a root GameObject named Main and reads or writes shared GameManager state. The ecto
 * tank, savegame and game-over dialogs add GameState.BlockOtherMenues when they open, and the
 * first two remove it with a delay when they close. Hunter selection creates a new leader hunter
 * in Show, and its portrait and difficulty handlers then work on that hunter.
 */
using System;
using Selnotor.Ghostcontrol.Inventory;
using UnityEngine;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management
{
	#region gui classes

	//-----------------------------------------------------
	// contains all gui objects and methods for the ectotank menu
	[System.Serializable]
	public class Ectotank  {
		
		/// <summary>
		/// Root object of the ecto tank dialog; Show activates it last and Hide deactivates it.
		/// </summary>
		public GameObject Main;

		public UISprite EctoSprite;

		/// <summary>
		/// UpdateButtons sets one slider step per ghost slot and fills it with the stored ectoplasm
		/// as a fraction of those slots.
		/// </summary>
		public UISlider EctoLevel;
		public UILabel EctoLevelHigh;

		// special purpose buttons
		public UIImageButton Sell1;
		public UIImageButton Sell10;
		public UIImageButton SellAll;
		public UIImageButton Fuel1;
		public UIImageButton Fuel10;
		public UIImageButton FuelAll;
		public UILabel FuelNotAvailable;
		// Nitro
		public UISprite Nitro1;
		public UISprite Nitro2;
		public UISprite Nitro3;
		public UISprite Nitro4;
		public UISprite Nitro5;
		public UIImageButton NitroLoad;
		public UILabel NitroNotAvailable;
		
		// ghost tank upgrade
		public UISprite UpgradeIcon;
		public UILabel UpgradeLabel;
		public GameObject UpgradeGroup;
		public UILabel ButtonCaption;
		public UILabel EctoAmount;
		
		//------------------------
		// show dialog
		public void Show() {

			
			// block some stuff because the ectotank dialog doesn't work well
			// with timed events
			GameManager.AddState(GameManager.GameState.BlockOtherMenues);

			
			// The localized caption is used as a format string, with the upgrade cost from
			// settings, rendered as money text, as its argument.
			ButtonCaption.text = string.Format(GameManager.Localization.GetString("GhostTankUpgrade"),
			                                   GameManager.Finances.GetMoneyText(GameManager.Settings.GetInteger("GhostTankUpgradeCosts")));
			

			

			// show the tutorial if first time
			if (!GameManager.Statistics.TutorialEcto) {
				// The tutorial runs only while Statistics.TutorialEcto is false, and the flag is
				// set in the same block, so later openings skip it.
				GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(true);
				GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(false);
				GameManager.GuiReference.Tutorial.ShowLocalized("HQTutorialHeaderEctoTank", "HQTutorialContentEctoTank", true);
				GameManager.TutorialWaitingForClick = true;
				GameManager.Statistics.TutorialEcto = true;
			}

			// activate the ecto-rain
			GameManager.GuiReference.MainGui.ShowFuelBar();

			// Buttons are refreshed before the panel becomes visible, so it never shows the state
			// left from the previous opening.
			UpdateButtons();
			
			Main.SetActive(true);
		}
		

		//------------------------
		// enable or diable the special purpose buttons
		public void UpdateButtons() {
			
			Debug.Log("fuel : " + GameManager.CurrentCar.FuelNeeded);
			Headquarter h = GameManager.CurrentHQ;
						
			// Example: 12 stored with 20 slots gives 20 steps, a slider value of 0.6 and "20" in
			// the high label.
			EctoLevel.numberOfSteps = h.GhostSlots;
			EctoLevel.sliderValue = (float )h.StoredEctoplasma / (float )h.GhostSlots;
			EctoLevelHigh.text = h.GhostSlots.ToString();

			// Sell10 needs at least 10 stored units; the fuel section below reuses these enabled
			// flags as its stock checks, so these lines must run first.
			Sell1.isEnabled = h.StoredEctoplasma > 0;
			Sell10.isEnabled = h.StoredEctoplasma >= 10;
			SellAll.isEnabled = h.StoredEctoplasma > 0;

			Debug.Log("1");

			GameManager.GuiReference.Ectotank.EctoAmount.text = GameManager.Localization.GetString("EctoPlasmaInTank") + " " + GameManager.CurrentHQ.StoredEctoplasma.ToString();
			// A car without an ecto motor gets no fuel or nitro controls, only the two "not
			// available" labels.
			if (GameManager.CurrentCar.HasEctoMotor() == false)
			{
				Debug.Log("2");
				Fuel1.gameObject.SetActive(false);
				FuelAll.gameObject.SetActive(false);
				Fuel10.gameObject.SetActive(false);
				FuelNotAvailable.gameObject.SetActive(true);

				// no Nitro
				NitroNotAvailable.gameObject.SetActive(true);
				NitroLoad.gameObject.SetActive(false);
				Nitro1.gameObject.SetActive(false);
				Nitro2.gameObject.SetActive(false);
				Nitro3.gameObject.SetActive(false);
				Nitro4.gameObject.SetActive(false);
				Nitro5.gameObject.SetActive(false);
				NitroLoad.gameObject.SetActive(false);
			} else
			{
				Debug.Log("3");
				Fuel1.gameObject.SetActive(true);
				FuelAll.gameObject.SetActive(true);
				Fuel10.gameObject.SetActive(true);
				//Nitro
				NitroLoad.gameObject.SetActive(true);
				// The load button is enabled here first, and UpdateNitroButtons disables it again
				// when all five charges are full.
				NitroLoad.isEnabled = true;
				Nitro1.gameObject.SetActive(true);
				Nitro2.gameObject.SetActive(true);
				Nitro3.gameObject.SetActive(true);
				Nitro4.gameObject.SetActive(true);
				Nitro5.gameObject.SetActive(true);
				UpdateNitroButtons();

				FuelNotAvailable.gameObject.SetActive(false);
				NitroNotAvailable.gameObject.SetActive(false);
			}
			
			// don't do anything if EctoPlasma condenser is full
			if (Sell1.isEnabled && GameManager.CurrentCar.FuelNeeded >= 1)
			{			Debug.Log("4");
				// Single and all-in refuelling need at least one stored unit and at least 1 fuel
				// needed. Example: 15 stored and 30 needed enables these two but not Fuel10, which
				// also needs 40 needed.
				Fuel1.isEnabled = true;
				FuelAll.isEnabled = true;
				
				if (Sell10.isEnabled && GameManager.CurrentCar.FuelNeeded >= 40)
				{
					Fuel10.isEnabled = true;
				} else
				{
					Fuel10.isEnabled = false;
				}
			} else
			{ 						Debug.Log("5");

				Fuel1.isEnabled = false;
				FuelAll.isEnabled = false;
				Fuel10.isEnabled = false;
			}



				// The upgrade group below is shown only while fewer tank upgrades are bought than
				// the headquarter's maximum.
				Debug.Log("6");
			// hide ghost tank upgrade link
			UpgradeGroup.SetActive(h.GhostUpgradesBought < h.MaxGhostsUpgrades);
			
		}
		
		/// <summary>
		/// N charges from 1 to 5 show the first N sprites full and the rest empty. Any other count,
		/// such as 0 or a negative value, shows all five empty. Only the count of 5 changes
		/// NitroLoad, disabling it; other counts leave whatever state UpdateButtons set.
		/// </summary>
		public void UpdateNitroButtons() {
				switch (GameManager.CurrentCar.NitroLadungen)
				{
				case 5:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					NitroLoad.isEnabled = false;
					break;
				case 4:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					break;
				case 3:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					break;
				case 2:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					break;
				case 1:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_full";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					break;
				default:
					Nitro1.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro2.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro3.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro4.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					Nitro5.gameObject.GetComponent<UISprite> ().spriteName = "Nitro_empty";
					break;
				}
			}

		//------------------------
		// hide dialog
		public void Hide() {
			// Undoes Show: hides the fuel bar and removes the menu block that Show added, using
			// the delayed removal.
			GameManager.GuiReference.MainGui.HideFuelBar();
			GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
			
			
			Main.SetActive(false);
		}
	}


	//------------------------------------------------------------------------
	// contains all gui objects and mehods for the city-selection menu
	[System.Serializable]
	public class CitySelection {
		
		public GameObject Main;
		
		public void Show() {
			Main.SetActive(true);
		}
		
		public void Hide() {
			Main.SetActive(false);
		}
		
	}


	//-----------------------------------------------------
	// contains all gui objects and methods for the hunter selection menu
	[System.Serializable]
	public class HunterSelection {
		
		public GameObject Main;

		public UIInput Input;
		
		// portraits
		public UISprite portrait1;
		public UISprite portrait2;
		public UISprite portrait3;
		public UISprite portrait4;
		public UISprite portrait5;
		public UISprite portrait6;
		public UISprite portrait7;
		public UISprite portrait8;
		
		// difficulties
		public UISprite easy;
		public UISprite normal;
		public UISprite hard;
		
		/// <summary>
		/// Set by Show; ShufflePortraits and SelectPortrait write into its profile, so they need
		/// Show to have run first.
		/// </summary>
		public Hunter newHunter;
		
		//------------------------
		// show dialog
		public void Show() {
			
					
			Main.SetActive(true);
			
			// Joins a leader hunter to the battle manager and gives it index 0; Hide clears the
			// hunter list again if creation is abandoned.
			newHunter = GameManager.BattleManager.JoinHunter(HunterProfile.ProfileType.Leader, true);
			newHunter.Index=0;
			
			// Standard equipment for (re-) starting the game
			GameManager.CarInventory.Contents.Clear();
			newHunter.Profile.Inventory.Contents.Clear();
			// Fixed starting kit: weapon 8 in car slot 1, trap 3 in car slots 2 and 3, and item 6
			// in the hunter's slot 5. Each lookup takes the first item matching the ID, so a
			// missing ID throws.
			GameManager.CarInventory.Contents.Add(1, GameManager.Items.Weapons.Where(p => p.ID == 8).ToList()[0].Clone());
			GameManager.CarInventory.Contents.Add(2, GameManager.Items.Traps.Where( p => p.ID == 3).ToList()[0].Clone());
			GameManager.CarInventory.Contents.Add(3, GameManager.Items.Traps.Where( p => p.ID == 3).ToList()[0].Clone());
			newHunter.Profile.Inventory.Contents.Add(5, GameManager.Items.OtherItems.Where(p => p.ID == 6).ToList()[0].Clone());
			

			
			// init difficulty
			easy.color = Color.gray;
			// Starts on "mittel", the same key SelectDifficulty uses for the normal option, with
			// easy and hard greyed out.
			hard.color = Color.gray;
			GameManager.BattleManager.difficulty = "mittel";
			
			// Runs last because it writes the chosen portrait and randomized attributes into
			// newHunter.
			ShufflePortraits();
		}
		
		//------------------------
		// hide dialog
		public void Hide() {
			
			// Clearing the whole hunter list discards the hunter joined in Show along with any
			// others in it.
			Main.SetActive(false);
			
			// clear out failed attempt
			GameManager.BattleManager.Hunters.Clear();
			
			
			
		}
		
#region portrait selection
		
		//------------------------
		// shuffle the portraits
		public void ShufflePortraits() {
			
			// assign new and different random portraits
			SimpleSQL.SimpleDataTable dataTable = GameManager.GameDb.QueryGeneric("SELECT MAX(PortraitID) FROM HunterPortraits");
			// Portrait IDs are drawn from 1 to the largest PortraitID in the table; an empty
			// result throws SQLException.
			if (dataTable.rows.Count == 0)
				throw new SQLException();
			int maxIndex = dataTable.rows[0].Get<int>(dataTable.columns[0].name);	
			
			// The first portrait starts as the highlighted selection, and its number is used as
			// the hunter's portrait below.
			portrait1.color = Color.white;
			portrait2.color = Color.gray;
			portrait3.color = Color.gray;
			portrait4.color = Color.gray;
			portrait5.color = Color.gray;
			portrait6.color = Color.gray;
			portrait7.color = Color.gray;
			portrait8.color = Color.gray;
			
			// assign random portraits
			int selection = randomPortraitIndex(maxIndex);
			// The sprites are overwritten one at a time, so each draw also rejects numbers still
			// shown by sprites not yet replaced. Example: if portrait8 showed "7", no new portrait
			// before it can get 7.
			portrait1.spriteName = selection.ToString();
			portrait2.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait3.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait4.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait5.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait6.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait7.spriteName = randomPortraitIndex(maxIndex).ToString();
			portrait8.spriteName = randomPortraitIndex(maxIndex).ToString();
			
			// get name
			dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", selection);
			// The name stored for the selected portrait becomes the suggested text in the name
			// input.
			Input.text = dataTable.rows[0].Get<string>("Name");
			
			// store in actual hunter
			newHunter.Profile.PortraitIndex = selection;
			
			// Called after PortraitIndex is set, and the attributes are randomized after that.
			newHunter.AdjustGender();
			// randomize hunters
			newHunter.Profile.RandomizeAttributes(0);
		}
		
		/// <summary>
		/// Unity's integer Random.Range excludes its upper bound, so max + 1 yields 1..max. The
		/// loop repeats until the number matches none of the eight sprite names. Example: max 3
		/// with sprites "1" and "3" present can only return 2.
		/// </summary>
		public int randomPortraitIndex( int max)
		{
			int ret = 1;
			do {
				ret = UnityEngine.Random.Range(1, max + 1);
			} while(portrait1.spriteName.Equals(ret.ToString()) || portrait2.spriteName.Equals(ret.ToString()) || portrait3.spriteName.Equals(ret.ToString()) || portrait4.spriteName.Equals(ret.ToString()) || portrait5.spriteName.Equals(ret.ToString())|| portrait6.spriteName.Equals(ret.ToString())|| portrait7.spriteName.Equals(ret.ToString())|| portrait8.spriteName.Equals(ret.ToString()));
			return ret;
				
		}
		//------------------------
		// select difficulty
		public void SelectDifficulty(string difficulty) {
			// Any string is stored as given, but only "leicht", "mittel" and "schwer" change the
			// highlight; any other value leaves the colours unchanged.
			GameManager.BattleManager.difficulty = difficulty;
			switch (difficulty ) {
				case "leicht" :
					easy.color = Color.white;
					normal.color = Color.gray;
					hard.color = Color.gray;
					break;
				case "mittel" :
					easy.color = Color.gray;
					normal.color = Color.white;
					hard.color = Color.gray;
					break;
				case "schwer" :
					easy.color = Color.gray;
					normal.color = Color.gray;
					hard.color = Color.white;
					break;
			}
		}

		
		/// <summary>
		/// Ids 1 to 8 map to the eight portrait sprites. Each case parses that sprite's name as the
		/// portrait number, looks up its name, and highlights it. Any other id leaves every
		/// portrait grey, keeps the old PortraitIndex and only logs.
		/// </summary>
		public void SelectPortrait(int id) {
			
			portrait1.color = Color.gray;
			portrait2.color = Color.gray;
			portrait3.color = Color.gray;
			portrait4.color = Color.gray;
			portrait5.color = Color.gray;
			portrait6.color = Color.gray;
			portrait7.color = Color.gray;
			portrait8.color = Color.gray;
			
			// store selected portrait, get name
			switch (id)
			{
				case 1:
					// Convert.ToInt32 throws a FormatException if the sprite name is not numeric.
					// The dataTable declared in this case is in scope for the whole switch, and
					// later cases reuse it.
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait1.spriteName);
					SimpleSQL.SimpleDataTable dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait1.color = Color.white;
					break;
				case 2:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait2.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait2.color = Color.white;
					break;
				case 3:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait3.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait3.color = Color.white;
					break;
				case 4: 
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait4.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait4.color = Color.white;
					break;
				case 5:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait5.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait5.color = Color.white;
					break;
				case 6:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait6.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait6.color = Color.white;
					break;
				case 7:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait7.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait7.color = Color.white;
					break;
				case 8:
					newHunter.Profile.PortraitIndex = Convert.ToInt32(portrait8.spriteName);
					dataTable = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", newHunter.Profile.PortraitIndex);
					if (dataTable.rows.Count == 0)
						throw new SQLException();
					Input.text = dataTable.rows[0].Get<string>("Name");
					portrait8.color = Color.white;
					break;
				default:
					Debug.Log("fehlerhafte portrait auswahl");
					break;
			}
		}
#endregion

		
		
		
	}
	
	/// <summary>
	/// Only Main is toggled here; the panels, label and show/hide buttons are just held as
	/// references.
	/// </summary>
	[System.Serializable]
	public class Battlelog {
		
		public GameObject Main;
		
		public UIPanel Panel;
		public UIPanel Header;
		public UILabel Text;
		public GameObject ButtonShow;
		public GameObject ButtonHide;
		
		
		//------------------------
		// show dialog
		public void Show() {
			Main.SetActive(true);
		}
		
		//------------------------
		// hide dialog
		public void Hide() {
			Main.SetActive(false);
		}
	}

	[System.Serializable]
	public class SavegameSlot {
		/// <summary>
		/// One save or load row; SavegameDlg.UpdateSlot decides which button is visible and what
		/// the label says.
		/// </summary>
		public GameObject Main;
		public UIImageButton SaveButton;
		public UIImageButton LoadButton;
		public UILabel TextLabel;
	}

	[System.Serializable]
	public class SavegameDlg {
		public GameObject Main;
		public UILabel HeaderLabel;
		public SavegameSlot Slot1 = new SavegameSlot();
		public SavegameSlot Slot2 = new SavegameSlot();
		public SavegameSlot Slot3 = new SavegameSlot();

		/// <summary>
		/// Remembered by Show so Hide knows whether to undo the pause.
		/// </summary>
		private bool _saveMode;

		/// <summary>
		/// Exactly one of the two buttons is visible. In load mode the load button is enabled only
		/// if that slot holds a savegame. The label shows the savegame text, or the localized
		/// empty-slot text.
		/// </summary>
		private void UpdateSlot(SavegameSlot slot, int slotID, bool saveMode) {
			slot.SaveButton.gameObject.SetActive(saveMode);
			slot.LoadButton.gameObject.SetActive(!saveMode);
			
			if (!saveMode) {
				slot.LoadButton.isEnabled = GameManager.Savegames.Present(slotID);
			}

			// display savegame name
			slot.TextLabel.text = GameManager.Savegames.Present(slotID)
				? GameManager.Savegames.GetSavegameText(slotID)
					: GameManager.Localization.GetString("EmptySavegame");
		}

		/// <summary>
		/// Fills the header and slots 1 to 3 for the given mode; Show does not call this, so the
		/// slots keep whatever the last call set.
		/// </summary>
		public void Update(bool saveMode) {
			HeaderLabel.text = saveMode
				? GameManager.Localization.GetString("HeaderSafeMode")
					: GameManager.Localization.GetString("HeaderLoadMode");

			UpdateSlot(Slot1, 1, saveMode);
			UpdateSlot(Slot2, 2, saveMode);
			UpdateSlot(Slot3, 3, saveMode);
		}

		public void Hide() {

			GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);

			// Restores normal speed only for the save mode, which is the mode Show paused.
			if (_saveMode) {
				GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
			}

			Main.SetActive(false);
		}

		public void Show(bool saveMode) {

			// Stored before the block check, so the mode is recorded even when the dialog refuses
			// to open.
			_saveMode = saveMode;

			// While another menu holds the block, only a floating notice appears and the dialog
			// stays closed.
			if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues)) {
				GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
				return;
			}

			GameManager.AddState(GameManager.GameState.BlockOtherMenues);

			if (saveMode) {
				// Saving pauses the game clock; loading leaves the speed unchanged.
				GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
			}

			Main.SetActive(true);
		}
		
	}


	//-----------------------------------------------------
	// A dialog to be displayed when the game ends.
	[System.Serializable]
	public class GameOver {
		
		public GameObject Main;
		
		public void Show() {
			// The game is reset before the panel appears, and the block added afterwards is not
			// removed by Hide.
			GameManager.ResetGame();
			Main.SetActive(true);

			// block everything else
			GameManager.AddState(GameManager.GameState.BlockOtherMenues);


		}
		
		public void Hide() {
			Main.SetActive(false);
		}
	}
	
	[System.Serializable]
	public class Zoom {
		
		public GameObject Main;
		public GameObject ButtonZoomIn;
		public GameObject ButtonZoomOut;
		
		/// <summary>
		/// Exactly one zoom button is active. Example: a zoom factor of 1.5 shows zoom-in, while
		/// 2.0 or more shows zoom-out.
		/// </summary>
		public void Update() {
			// activate the zoom-in/out buttons
			float zoom = Camera.main.GetComponent<tk2dCamera>().ZoomFactor;
			ButtonZoomIn.SetActive(zoom < 2.0f);
			ButtonZoomOut.SetActive(zoom >= 2.0f);
			
		}
		public void Show() {
			Main.SetActive(true);
			// Show and Hide both refresh the button states after toggling the panel.
			Update();
		}
		
		public void Hide() {
			Main.SetActive(false);
			Update();
		}
	}
	#endregion
}
