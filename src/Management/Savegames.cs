/*
 * Saves and restores game state in numbered slots of the savegame database, and keeps achievement
 * flags in a separate shared slot. Save wipes the slot and writes a named Savegames row. It then
 * collects scalar values into a per-slot Settings object and writes each inventory, recursing into
 * the hunters they hold and the hunters' own inventories, with inventory IDs handed out from a
 * static counter; the published newspaper list is stored last. Load runs the other way: it empties
 * the live inventories and hunters, reads the Settings back into GameManager, and rebuilds
 * inventories and hunters from rows. It then restarts the story state machine and resets the UI.
 * Inventory rows and hunter rows are linked only through the IDs assigned during the same Save
 * call.
 */
using System;
using System.Globalization;
using System.Linq;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Interface;
using Garvetra.Core;
using Garvetra.Helper;
using JetBrains.Annotations;
using SimpleSQL;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	/// <summary>
	/// Keeps no game state of its own beyond the two Settings objects; everything it reads or
	/// writes goes through GameManager's static members and SavegameDB.
	/// </summary>
	public class Savegames
	{
		/// <summary>
		/// Key/value store bound to the slot being saved or loaded. It is null until Save or Load
		/// assigns it, and SaveSingletons and LoadSingletons rely on that assignment having
		/// happened first.
		/// </summary>
		private Settings Singletons;
		/// <summary>
		/// Key/value store for values shared by all slots, kept under SavegameID 99 in the same
		/// Singletons table; LoadAchievements and the GlobalSingleton accessors use it.
		/// </summary>
		private Settings GlobalSingletons;
		
		/// <summary>
		/// Next inventory ID to hand out during a save. Save resets it to 1 and each SaveInventory
		/// call takes the current value and increments it, so IDs are unique within one slot's save
		/// only.
		/// </summary>
		public static int InventoryCounter;

		public Savegames()
		{
			// Only the global store can be created here; the per-slot store needs a slot ID from
			// Save or Load.
			GlobalSingletons = new Settings(GameManager.SavegameDB, "Singletons", "SavegameID", 99);
		}

		/// <summary>
		/// The COUNT query always yields exactly one row, so rows[0] exists even for an empty slot,
		/// and any count above zero means the slot is in use.
		/// </summary>
		public bool Present(int id)
		{
			var result = GameManager.SavegameDB.QueryGeneric("SELECT Count(*) Anzahl FROM Savegames WHERE SavegameID = ?", id);
			return (DatabaseHelper.Get<int>(result.rows[0], "Anzahl") > 0);
		}

		public void Save(int id)
		{
			// Must run before any SaveInventory call. With the order in SaveSingletons, the car
			// inventory gets ID 1, the HQ inventory 2 and the car seats 3. Two seated hunters' own
			// inventories would then take 4 and 5, the roster 6, the roster hunters' inventories
			// the next numbers, and the market the ID after those.
			InventoryCounter = 1;

			Debug.Log("Saving in Slot " + id);
			// An existing slot is overwritten by first deleting all of its rows in every save
			// table, so no inventories, hunters or effects from the earlier save remain beside the
			// new ones.
			if (Present(id)) //überschreiben
			{
				Clear(id); //und löschen
			}

			// The Name column stores the display text from GetSaveName, which GetSavegameText
			// returns for this slot.
			DatabaseHelper.QueryInsert(GameManager.SavegameDB, "Savegames", new[] { "SavegameID", "Name" }, new object[] { id, GetSaveName() });

			// Built fresh for this slot before SaveSingletons, which clears and refills it; the
			// slot ID is passed as an invariant-culture string.
			Singletons = new Settings(GameManager.SavegameDB, "Singletons", "SavegameID", id.ToString(CultureInfo.InvariantCulture));
			SaveSingletons(id);
			SaveKnownNewspaper(id);

			// The same localized confirmation appears both in the battle log and as floating HUD
			// text.
			GameManager.BattleLog.Add(GameManager.Localization.GetString("GameSaved"), Color.white);
			GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("GameSaved"), Color.white, 1f);
		}
		
		/// <summary>
		/// Builds the slot's display name: the current real date and time as "dd. MM. yyyy HH:mm",
		/// a line break, then the current city and the localized difficulty. An unrecognized
		/// difficulty value falls back to the raw text "leicht" rather than a localized string.
		/// </summary>
		string GetSaveName()
		{
			string difficulty;
			switch (GameManager.BattleManager.difficulty)
			{
				case "leicht":
					difficulty = GameManager.Localization.GetString("LevelEasy");
					break;
				case "mittel":
					difficulty = GameManager.Localization.GetString("LevelMedium");
					break;
				case "schwer":
					difficulty = GameManager.Localization.GetString("LevelHard");
					break;
				default:
					difficulty = "leicht";
					break;
			}

			// CurrentCity is an enum value here, so its default string form is placed into the
			// name.
			return string.Format("{0:dd. MM. yyyy HH:mm}\n {1} - {2}",
				DateTime.Now,
				GameManager.CurrentCity,
				difficulty
				);
		}

		/// <summary>
		/// Restores a slot into the running game. The slot is expected to exist, since
		/// LoadSingletons reads most keys without checking for them.
		/// </summary>
		public void Load(int id)
		{
			// Binds the per-slot store to this slot so that LoadSingletons reads this slot's keys.
			Singletons = new Settings(GameManager.SavegameDB, "Singletons", "SavegameID", id.ToString(CultureInfo.InvariantCulture));

			// Live inventories and hunters are emptied first, so hunters created through
			// JoinHunter during loading do not end up beside the ones already in play.
			GameManager.ClearInventories();
			GameManager.BattleManager.DeleteAllHunter();

			LoadSingletons(id);
			LoadKnownNewspaper(id);

			// A save with no completed missions sets the HQ tutorial call flag again.
			if (GameManager.Statistics.MissionsCompleted == 0)
			{
				GameManager.GuiReference.Tutorial.HQTutorialCallNecessary = true;
			}
			// Runs only after singletons, inventories and news have been restored, so the hourly
			// handler sees the loaded state.
			GameManager.OnNextHour();

			GameManager.GuiReference.Zoom.ButtonZoomIn.SetActive(true);
			GameManager.GuiReference.Zoom.ButtonZoomOut.SetActive(false);
			GameManager.AddState(GameManager.GameState.GameStarted);
			// Sets the call manager's last check time to the restored in-game time rather than the
			// time before the load.
			GameManager.CallManager._lastCallTest = GameManager.GameTimeSimulator.DateTime;

			// remove filter, since this introduces an error: everything that is loaded is not "new"
			GameManager.CarInventory.RemoveRecentlyBoughtFlag();
			GameManager.HQInventory.RemoveRecentlyBoughtFlag();
			// Each car seat is expected to hold a HunterItem; with any other item the "as" cast
			// yields null and the following line throws.
			foreach (BasicItem hunteritem in GameManager.CarSeats.Contents.Values)
			{
				var item = hunteritem as HunterItem;
				item.ReferencedHunter.Profile.Inventory.RemoveRecentlyBoughtFlag();
			}
		}

		/// <summary>
		/// Deletes the slot's rows from each save table. The Savegames row is removed last, so
		/// Present keeps reporting the slot until the child tables are empty.
		/// </summary>
		public void Clear(int id)
		{
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Singletons", new[] { "SavegameID" }, new object[] { id });
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "KnownNewspapers", new[] { "SavegameID" }, new object[] { id });
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Inventories", new[] { "SavegameID" }, new object[] { id });
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Hunters", new[] { "SavegameID" }, new object[] { id });
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "HunterDebuffs", new[] { "SavegameID" }, new object[] { id });
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Savegames", new[] { "SavegameID" }, new object[] { id });
		}

		/// <summary>
		/// Fills the per-slot Settings with every scalar value and the IDs of the saved
		/// inventories, then replaces the slot's Singletons rows with one row per entry.
		/// </summary>
		void SaveSingletons(int savegameID)
		{
			// Starting from an empty map keeps keys from an earlier Save or Load out of this save.
			Singletons.Clear();
			Singletons.SetInteger("City", (int)GameManager.CurrentCity);
			Singletons.SetInteger("Car", GameManager.CurrentCar.Stats.ID);
			Singletons.SetInteger("GamePhase", (int)GameManager.Phase);
			Singletons.SetString("Difficulty", GameManager.BattleManager.difficulty);			
			Singletons.SetFloat("CarCurrentFuel", GameManager.CurrentCar.CurrentFuel);
			// Each SaveInventory call writes its rows as a side effect and returns the ID it took
			// from InventoryCounter; the order of these five lines fixes the ID order described in
			// Save.
			Singletons.SetInteger("CarInventoryID", SaveInventory(savegameID, GameManager.CarInventory));
			Singletons.SetInteger("HQInventoryID", SaveInventory(savegameID, GameManager.HQInventory));			
			Singletons.SetInteger("CarSeats", SaveInventory(savegameID, GameManager.CarSeats));
			Singletons.SetInteger("Roster", SaveInventory(savegameID, GameManager.Roster));
			Singletons.SetInteger("Market", SaveInventory(savegameID, GameManager.Market));
			// Game time is split into separate integer keys down to the minute; seconds are not
			// kept.
			Singletons.SetInteger("DateTime_Year", GameManager.GameTimeSimulator.DateTime.Year);
			Singletons.SetInteger("DateTime_Month", GameManager.GameTimeSimulator.DateTime.Month);
			Singletons.SetInteger("DateTime_Day", GameManager.GameTimeSimulator.DateTime.Day);
			Singletons.SetInteger("DateTime_Hour", GameManager.GameTimeSimulator.DateTime.Hour);
			Singletons.SetInteger("DateTime_Minute", GameManager.GameTimeSimulator.DateTime.Minute);
			Singletons.SetBool("FirstVisitHQ", GameManager.Statistics.FirstVisitHQ);
			Singletons.SetInteger("MoneyCollected", GameManager.Statistics.MoneyCollected);
			Singletons.SetInteger("MissionsCompleted", GameManager.Statistics.MissionsCompleted);
			Singletons.SetInteger("MissionsLost", GameManager.Statistics.MissionsLost);
			Singletons.SetInteger("MissionsWon", GameManager.Statistics.MissionsWon);
			// Encounters are stored as a single string built by Statistics and parsed back by
			// SetEncounters on load.
			Singletons.SetString("Encounters", GameManager.Statistics.GetEncounterSaveString());
			Singletons.SetInteger("CaughtGhosts", GameManager.Statistics.CaughtGhosts);
			Singletons.SetInteger("MissionsWonThisPhase", GameManager.Statistics.MissionsWonThisPhase);
			Singletons.SetBool("TutorialPanicDone", GameManager.Statistics.TutorialPanic);
			Singletons.SetBool("TutorialFleeDone", GameManager.Statistics.TutorialFlee);
			Singletons.SetBool("TutorialFlee2Done", GameManager.Statistics.TutorialFlee2);
			Singletons.SetBool("TutorialAllPanickedDone", GameManager.Statistics.TutorialAllHunterPanicked);
			Singletons.SetBool("TutorialAllInsaneDone", GameManager.Statistics.TutorialAllHunterInsane);
			Singletons.SetBool("TutorialSensor", GameManager.Statistics.TutorialSensor);
			Singletons.SetBool("TutorialImmun", GameManager.Statistics.TutorialImmun);
			Singletons.SetBool("TutorialTrapFull", GameManager.Statistics.TutorialTrapFull);
			Singletons.SetBool("TutorialTrapPlaced", GameManager.Statistics.TutorialTrapPlaced);
			Singletons.SetBool("TutorialGuard", GameManager.Statistics.TutorialGuard);
			Singletons.SetBool("TutorialWeaponStore", GameManager.Statistics.TutorialWeaponStore);
			Singletons.SetBool("TutorialEquipmentStore", GameManager.Statistics.TutorialEquipmentStore);
			Singletons.SetBool("TutorialDesk", GameManager.Statistics.TutorialDesk);
			Singletons.SetInteger("TutorialCarstoreState", GameManager.Statistics.TutorialCarstoreState);
			Singletons.SetBool("TutorialCar", GameManager.Statistics.TutorialCar);
			Singletons.SetBool("TutorialEcto", GameManager.Statistics.TutorialEcto);

			Singletons.SetBool("EnvironmentSettingHouse", GameManager.Statistics.EnvironmentSettingHouse);
			Singletons.SetBool("EnvironmentSettingOffice", GameManager.Statistics.EnvironmentSettingOffice);
			Singletons.SetBool("EnvironmentSettingSubway", GameManager.Statistics.EnvironmentSettingSubway);
			Singletons.SetBool("EnvironmentSettingPark", GameManager.Statistics.EnvironmentSettingPark);
			Singletons.SetBool("EnvironmentSettingGraveyard", GameManager.Statistics.EnvironmentSettingGraveyard);
			Singletons.SetBool("EnvironmentSettingRestaurant", GameManager.Statistics.EnvironmentSettingRestaurant);

			Singletons.SetInteger("MissionsCompletedWithoutHealing", GameManager.Statistics.MissionsCompletedWithoutHealing);
			Singletons.SetInteger("HiredHunter", GameManager.Statistics.HiredHunter);
			Singletons.SetInteger("FiredHunter", GameManager.Statistics.FiredHunter);
			Singletons.SetInteger("AchievementsEarned", GameManager.Statistics.AchievementsEarned);
			
			Singletons.SetInteger("CurrentHQ", GameManager.CurrentHQID);
			Singletons.SetInteger("Money", GameManager.Finances.Balance);
			// LoadSingletons restores CurrentHQID before it writes these three values back to
			// CurrentHQ.
			Singletons.SetInteger("HQ_StoredEctoplasma", GameManager.CurrentHQ.StoredEctoplasma);
			Singletons.SetInteger("HQ_BoughtGhostExtensions", GameManager.CurrentHQ.GhostUpgradesBought);
			Singletons.SetInteger("HQ_BoughtStorageExtensions", GameManager.CurrentHQ.StorageUpgradesBought);

			Singletons.SetInteger("StoryState", GameManager.StoryState);
			
			Singletons.SetInteger("FinanceDayCount", GameManager.Finances._daycount);

			// Only ghost markers that are currently active in the hierarchy are recorded, by
			// GameObject name and joined with commas. On load, every marker whose name is not in
			// the list is deactivated.
			var currentlyActiveGhosts = GameManager.GhostManager.GetCurrent().Where(p => p.activeInHierarchy).Select(p => p.name).ToArray();
			Singletons.SetString("ActiveGhosts", string.Join(",", currentlyActiveGhosts));
			// Boss marker visibility is saved as two flags and restored through SetActive in
			// LoadSingletons.
			Singletons.SetBool("Boss1Active", GameManager.MarkerManager.GetMarker().BossMarker1.activeInHierarchy);
			Singletons.SetBool("Boss2Active", GameManager.MarkerManager.GetMarker().BossMarker2.activeInHierarchy);

			// AI team names are taken from the text of the labels that display them.
			Singletons.SetString("AITeamname1", GameManager.GuiReference.AITeam1.GetComponentInChildren<UILabel>().text);
			Singletons.SetString("AITeamname2", GameManager.GuiReference.AITeam2.GetComponentInChildren<UILabel>().text);

			// Deleting the slot's rows before inserting leaves exactly one row per key currently
			// held in Settings.
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Singletons", new string[] { "SavegameID" }, new object[] { savegameID });
			foreach (var entry in Singletons)
			{
				DatabaseHelper.QueryInsert(GameManager.SavegameDB, "Singletons", new[] { "SavegameID, Key, Value" }, new object[] { savegameID, entry.Key, entry.Value });
			}
		}
		
		/// <summary>
		/// Writes the published news IDs in list order and uses each list index as EntryID, so
		/// LoadKnownNewspaper can restore the order with ORDER BY EntryID.
		/// </summary>
		static void SaveKnownNewspaper(int savegameID)
		{
			for (var index = 0; index < GameManager.Newspaper.PublishedNews.Count; index++)
			{
				var newsID = GameManager.Newspaper.PublishedNews[index];
				DatabaseHelper.QueryInsert(GameManager.SavegameDB, "KnownNewspapers", new[] { "SavegameID, EntryID, NewspaperID" }, new object[] { savegameID, index, newsID });
			}
		}
		
		/// <summary>
		/// Writes one Inventories row per occupied slot with a type tag and an item ID, and returns
		/// the inventory's new ID. Hunters are stored through SaveHunter, whose returned hunter ID
		/// becomes the ItemID.
		/// </summary>
		static int SaveInventory(int savegameID, Inventory.Inventory inventory)
		{
			// The ID is taken before the contents are written, so the inventories of hunters
			// nested in this one get higher numbers than this one.
			var inventoryID = InventoryCounter;
			InventoryCounter++;

			foreach (var contentPair in inventory.Contents)
			{
				string type;
				// The checks run in order and the first matching type wins.
				if (contentPair.Value is Weapon)
				{
					type = "Weapon";
				}
				else if (contentPair.Value is Sensor)
				{
					type = "Sensor";
				}
				else if (contentPair.Value is Trap)
				{
					type = "Trap";
				}
				else if (contentPair.Value is OtherItem)
				{
					type = "Other";
				}
				else if (contentPair.Value is HunterItem)
				{
					type = "Hunter";
				}
				else
				{
					// An item of any other class aborts the save with ArgumentOutOfRangeException;
					// rows already written for this slot stay in the database.
					throw new ArgumentOutOfRangeException();
				}

				int itemID;
				// Catalogue items are stored by catalogue ID and cloned again on load. A hunter's
				// full data goes to the Hunters table instead, and its hunter ID serves as the
				// ItemID.
				if (contentPair.Value is HunterItem)
				{
					itemID = SaveHunter(savegameID, (contentPair.Value as HunterItem).ReferencedHunter);
				}
				else
				{
					itemID = contentPair.Value.ID;
				}
				
				// contentPair.Key is the item's slot in the inventory; LoadInventory uses it as
				// the key again when it adds the item back.
				DatabaseHelper.QueryInsert(GameManager.SavegameDB, "Inventories",
						new[] { "SavegameID", "InventoryID", "SlotID", "Type", "ItemID" },
						new object[] { savegameID, inventoryID, contentPair.Key, type, itemID });
			}
			
			return inventoryID;
		}

		/// <summary>
		/// Saves one hunter row plus its effects and returns the hunter ID that the parent
		/// inventory stores as ItemID.
		/// </summary>
		static int SaveHunter(int savegameID, Hunter referencedHunter)
		{
			// Queries for the lowest ID not yet used in this slot, so hunter IDs are unique per
			// slot.
			var hunterID = GetFirstUnusedHunterID(savegameID);
			var profile = referencedHunter.Profile;
			// The hunter's inventory is saved before the hunter row, so the row can reference that
			// inventory's ID.
			var inventoryID = SaveInventory(savegameID, profile.Inventory);
			// The insert below includes Name, so the column must exist first.
			CheckForHunterNameColumn();

			// Experience values are floats scaled by 100 and truncated to int, so 1.257 is stored
			// as 125 and loads back as 1.25. IsMale is 1 when the gender's integer value is 0 and
			// 0 otherwise. Strength through Moral keep only their maximum; sanity keeps both its
			// current and maximum value.
			DatabaseHelper.QueryInsert(GameManager.SavegameDB, "Hunters", 
				new[]
				{
					"SavegameID", "HunterID", "InventoryID", "PortraitID", "ProfileType", "StrengthMax", "ConstitutionMax", "IntelligenceMax", "AimMax", "MoralMax",
					"CurrentSanity", "SanityMax", "StrengthEP", "ConstitutionEP", "IntelligenceEP", "AimEP", "MoralEP", "IsMale", "Level", "LearnedPoints", "Name"						
				}, 
				new object[]
				{
					savegameID, 
					hunterID, 
					inventoryID, 
					profile.PortraitIndex, 
					(int)profile.Type, 
					profile.Strength.Max, 
					profile.Constitution.Max, 
					profile.Intelligence.Max, 
					profile.Aim.Max, 
					profile.Moral.Max,
					profile.CurrentSanity, 
					profile.Sanity.Max, 
					(int)((profile.StrengthEP) * 100),
					(int)((profile.ConstitutionEP) * 100),
					(int)((profile.IntelligenceEP) * 100),
					(int)((profile.AimEP) * 100),
					(int)((profile.MoralEP) * 100),
					(int)profile.Gender == 0 ? 1 : 0,
					profile.Level,
					profile.LearnedPoints,
					profile.Name
				});

			// Effects are written after the hunter row, under the same slot and hunter ID.
			SaveHunterEffects(savegameID, hunterID, referencedHunter);
			
			return hunterID;
		}

		static void SaveHunterEffects(int savegameID, int hunterID, Hunter referencedHunter)
		{
			// Only effects flagged ApplyOnSavegameLoad are written; all other effects do not carry
			// over through a save and load.
			var effects = referencedHunter.Profile.Effects.Where(e => e.ApplyOnSavegameLoad);
			
			foreach (var effect in effects)
			{
				// ParamS and ParamI are handed back unchanged to BaseEffect.CreateByID when the
				// hunter is loaded.
				DatabaseHelper.QueryInsert(GameManager.SavegameDB, "HunterDebuffs",
					new[] { "SavegameID", "HunterID", "EffectID", "ParamS", "ParamI" },
					new object[] { savegameID, hunterID, effect.ID, effect.ParamS, effect.ParamI });
			}
		}
		
		/// <summary>
		/// Replaces the inventory's contents with the rows saved under this inventory ID, then
		/// calls Changed once after all items are in.
		/// </summary>
		static void LoadInventory(int savegameID, int inventoryID, Inventory.Inventory inventory)
		{
			// Cleared first so the inventory holds only saved items; slots without a row stay
			// empty.
			inventory.Contents.Clear();

			var result = GameManager.SavegameDB.QueryGeneric("SELECT * FROM Inventories WHERE SavegameID = ? AND InventoryID = ?", savegameID, inventoryID);
			foreach (var row in result.rows)
			{
				var itemID = DatabaseHelper.Get<int>(row, "ItemID");
				BasicItem newItem;
				
				switch (DatabaseHelper.Get<string>(row, "Type"))
				{
					case "Weapon":
						// Clones the first catalogue entry with the stored ID, so each loaded item
						// is its own object. An ID with no catalogue match leaves the list empty,
						// and ToList()[0] then throws ArgumentOutOfRangeException.
						newItem = GameManager.Items.Weapons.Where(p => p.ID == itemID).ToList()[0].Clone();
						break;
					case "Sensor":
						newItem = GameManager.Items.Sensors.Where(p => p.ID == itemID).ToList()[0].Clone();
						break;
					case "Trap":
						newItem = GameManager.Items.Traps.Where(p => p.ID == itemID).ToList()[0].Clone();
						break;
					case "Other":
						newItem = GameManager.Items.OtherItems.Where(p => p.ID == itemID).ToList()[0].Clone();
						break;
					case "Hunter":
						// Hunter rows recurse: CreateAndLoadHunter builds the hunter and then
						// loads its own inventory through LoadInventory.
						newItem = new HunterItem();
						(newItem as HunterItem).ReferencedHunter = CreateAndLoadHunter(savegameID, itemID);
						break;
					default:
						// An unknown Type tag aborts the load with ArgumentOutOfRangeException and
						// leaves the inventory partly filled.
						throw new ArgumentOutOfRangeException();
				}
				inventory.Contents.Add(DatabaseHelper.Get<int>(row, "SlotID"), newItem);
			}

			inventory.Changed();
		}

		/// <summary>
		/// Creates a hunter through BattleManager.JoinHunter with the saved profile type, then
		/// overwrites its profile from the Hunters row.
		/// </summary>
		static Hunter CreateAndLoadHunter(int savegameID, int hunterID)
		{
			CheckForHunterNameColumn();
			var result = GameManager.SavegameDB.QueryGeneric("SELECT * FROM Hunters WHERE SavegameID = ? and HunterID = ?", savegameID, hunterID);
			// The hunter row referenced by the inventory's ItemID must exist for rows[0] to be
			// read.
			var row = result.rows[0];

			var hunter = GameManager.BattleManager.JoinHunter((HunterProfile.ProfileType)(DatabaseHelper.Get<int>(row, "ProfileType")), false);
			hunter.Profile.PortraitIndex = DatabaseHelper.Get<int>(row, "PortraitID");
			hunter.Profile.Strength.Max = DatabaseHelper.Get<int>(row, "StrengthMax");
			// Each current stat is set to its saved maximum, so a loaded hunter starts Strength
			// through Moral at full; sanity instead gets its saved current value.
			hunter.Profile.CurrentStrength = hunter.Profile.Strength.Max;
			hunter.Profile.Constitution.Max = DatabaseHelper.Get<int>(row, "ConstitutionMax");
			hunter.Profile.CurrentConstitution = hunter.Profile.Constitution.Max;
			hunter.Profile.Intelligence.Max = DatabaseHelper.Get<int>(row, "IntelligenceMax");
			hunter.Profile.CurrentIntelligence = hunter.Profile.Intelligence.Max;
			hunter.Profile.Aim.Max = DatabaseHelper.Get<int>(row, "AimMax");
			hunter.Profile.CurrentAim = hunter.Profile.Aim.Max;
			hunter.Profile.Moral.Max = DatabaseHelper.Get<int>(row, "MoralMax");
			hunter.Profile.CurrentMoral = hunter.Profile.Moral.Max;
			hunter.Profile.Sanity.Value = DatabaseHelper.Get<int>(row, "CurrentSanity");
			hunter.Profile.Sanity.Max = DatabaseHelper.Get<int>(row, "SanityMax");
			hunter.Profile.Name = DatabaseHelper.Get<string>(row, "Name");
			// Reverses the ×100 scaling from SaveHunter: a stored 125 becomes 1.25f.
			hunter.Profile.StrengthEP = DatabaseHelper.Get<int>(row, "StrengthEP") / 100.0f;
			hunter.Profile.ConstitutionEP = DatabaseHelper.Get<int>(row, "ConstitutionEP") / 100.0f;
			hunter.Profile.IntelligenceEP = DatabaseHelper.Get<int>(row, "IntelligenceEP") / 100.0f;
			hunter.Profile.AimEP = DatabaseHelper.Get<int>(row, "AimEP") / 100.0f;
			hunter.Profile.MoralEP = DatabaseHelper.Get<int>(row, "MoralEP") / 100.0f;
			// 1 gives Male and any other value gives Female.
			hunter.Profile.Gender = (DatabaseHelper.Get<int>(row, "IsMale") == 1 ? GameMechanics.Gender.Male : GameMechanics.Gender.Female);
			hunter.Profile.Level = DatabaseHelper.Get<int>(row, "Level");
			hunter.Profile.LearnedPoints = DatabaseHelper.Get<int>(row, "LearnedPoints");

			// The hunter's inventory loads after the profile, using the InventoryID from the
			// hunter row.
			LoadInventory(savegameID, DatabaseHelper.Get<int>(row, "InventoryID"), hunter.Profile.Inventory);
			LoadHunterEffects(savegameID, hunterID, hunter);

			return hunter;
		}

		/// <summary>
		/// Adds the Name column to Hunters tables that lack it. Selecting the column is the probe,
		/// and any exception from it is taken to mean the column is missing.
		/// </summary>
		static void CheckForHunterNameColumn()
		{
			try
			{
				var result = GameManager.SavegameDB.QueryGeneric("SELECT Name FROM Hunters"); //DBError wird geworfen falls spalte nicht existiert
			}
			catch (Exception)
			{
				// After the column is added, every existing hunter gets the name from the game
				// database's HunterPortraits row for its PortraitID; a portrait with no row makes
				// rows[0] throw out of the catch block.
				GameManager.SavegameDB.Execute("ALTER TABLE Hunters ADD COLUMN Name TEXT");

				var result = GameManager.SavegameDB.QueryGeneric("SELECT Name, SavegameID, HunterID, PortraitID FROM Hunters");
				foreach (var row in result.rows)
				{
					var profileResult = GameManager.GameDb.QueryGeneric("SELECT Name FROM HunterPortraits WHERE PortraitID = ?", DatabaseHelper.Get<int>(row, "PortraitID"));


					GameManager.SavegameDB.Execute("UPDATE Hunters SET Name = ? WHERE SavegameID = ? AND HunterID = ?",
						DatabaseHelper.Get<string>(profileResult.rows[0], "Name"),
						DatabaseHelper.Get<int>(row, "SavegameID"),
						DatabaseHelper.Get<int>(row, "HunterID"));
				}
			}
		}

		/// <summary>
		/// Each saved effect is rebuilt from its ID and parameters, added to the profile, then
		/// passed to OnEquip so it takes hold on the hunter again.
		/// </summary>
		static void LoadHunterEffects(int savegameID, int hunterID, Hunter hunter)
		{
			var result = GameManager.SavegameDB.QueryGeneric("SELECT * FROM HunterDebuffs WHERE SavegameID = ? AND HunterID = ?", savegameID, hunterID);
			foreach (var row in result.rows)
			{
				var effect = BaseEffect.CreateByID(
					DatabaseHelper.Get<int>(row, "EffectID"),
					DatabaseHelper.Get<string>(row, "ParamS"),
					DatabaseHelper.Get<int>(row, "ParamI"));
				hunter.Profile.Effects.Add(effect);
				effect.OnEquip(hunter);
			}
		}

		/// <summary>
		/// Probes upward from 1: with hunters 1 and 2 already stored for the slot, the queries for
		/// 1 and 2 return counts of 1 and the method returns 3. Each call costs one query per ID
		/// already taken.
		/// </summary>
		static int GetFirstUnusedHunterID(int savegameID)
		{
			var foundUnusedID = false;
			var result = new SimpleDataTable();
			var id = 1;

			while (!foundUnusedID)
			{
				result = GameManager.SavegameDB.QueryGeneric("SELECT Count(*) Anzahl FROM Hunters WHERE SavegameID = ? AND HunterID = ?", savegameID, id);
				// COUNT always yields one row, so rows[0] is present whatever the count is.
				var count = DatabaseHelper.Get<int>(result.rows[0], "Anzahl");
				if (count > 0)
				{
					id++;
				}
				else
				{
					foundUnusedID = true;
				}
			}
			return id;
		}

		/// <summary>
		/// Sets each achievement flag when its key exists in the global store. The stored value is
		/// not read, and this method never sets a flag to false, so flags already true stay true.
		/// </summary>
		public void LoadAchievements()
		{
			if (ContainsGlobalSingleton("AchievementGhosts20")) GameManager.Statistics.AchievementGhosts20 = true;
			if (ContainsGlobalSingleton("AchievementGhosts50")) GameManager.Statistics.AchievementGhosts50 = true;
			if (ContainsGlobalSingleton("AchievementGhosts100")) GameManager.Statistics.AchievementGhosts100 = true;
			if (ContainsGlobalSingleton("AchievementHunter1")) GameManager.Statistics.AchievementHunter1 = true;
			if (ContainsGlobalSingleton("AchievementHunter2")) GameManager.Statistics.AchievementHunter2 = true;
			if (ContainsGlobalSingleton("AchievementHunter3")) GameManager.Statistics.AchievementHunter3 = true;
			if (ContainsGlobalSingleton("AchievementHunterFired1")) GameManager.Statistics.AchievementHunterFired1 = true;
			if (ContainsGlobalSingleton("AchievementHunterFired2")) GameManager.Statistics.AchievementHunterFired2 = true;
			if (ContainsGlobalSingleton("AchievementTeamSelnotor")) GameManager.Statistics.AchievementTeamSelnotor = true;
			if (ContainsGlobalSingleton("AchievementTeamASH")) GameManager.Statistics.AchievementTeamASH = true;
			if (ContainsGlobalSingleton("AchievementTeamPixelmacher")) GameManager.Statistics.AchievementTeamPixelmacher = true;
			if (ContainsGlobalSingleton("AchievementTeamSpieleTipps")) GameManager.Statistics.AchievementTeamSpieleTipps = true;
			if (ContainsGlobalSingleton("AchievementTeamMicrosoft")) GameManager.Statistics.AchievementTeamMicrosoft = true;
			if (ContainsGlobalSingleton("AchievementTeamGamersglobal")) GameManager.Statistics.AchievementTeamGamersglobal = true;
			if (ContainsGlobalSingleton("AchievementTeamSound")) GameManager.Statistics.AchievementTeamSound = true;
			if (ContainsGlobalSingleton("AchievementCat")) GameManager.Statistics.AchievementCat = true;
			if (ContainsGlobalSingleton("AchievementDog")) GameManager.Statistics.AchievementDog = true;				
			if (ContainsGlobalSingleton("AchievementCollector1")) GameManager.Statistics.AchievementCollector1 = true;
			if (ContainsGlobalSingleton("AchievementCollector2")) GameManager.Statistics.AchievementCollector2 = true;
			if (ContainsGlobalSingleton("AchievementCollector3")) GameManager.Statistics.AchievementCollector3 = true;
			if (ContainsGlobalSingleton("AchievementCollector4")) GameManager.Statistics.AchievementCollector4 = true;
			if (ContainsGlobalSingleton("AchievementSwiftly")) GameManager.Statistics.AchievementSwiftly = true;
			if (ContainsGlobalSingleton("AchievementRenderman")) GameManager.Statistics.AchievementRenderman = true;				
			if (ContainsGlobalSingleton("AchievementLondon")) GameManager.Statistics.AchievementLondon = true;
			if (ContainsGlobalSingleton("AchievementCombination")) GameManager.Statistics.AchievementCombination = true;
			if (ContainsGlobalSingleton("AchievementMoney")) GameManager.Statistics.AchievementMoney = true;
			if (ContainsGlobalSingleton("AchievementMassGhosts")) GameManager.Statistics.AchievementMassGhosts = true;
			if (ContainsGlobalSingleton("AchievementHunterLevel")) GameManager.Statistics.AchievementHunterLevel = true;
			if (ContainsGlobalSingleton("AchievementHQ2")) GameManager.Statistics.AchievementHQ2 = true;
			if (ContainsGlobalSingleton("AchievementHQ3")) GameManager.Statistics.AchievementHQ3 = true;
			if (ContainsGlobalSingleton("AchievementMonk")) GameManager.Statistics.AchievementMonk = true;
			if (ContainsGlobalSingleton("AchievementGhosts5")) GameManager.Statistics.AchievementGhosts5 = true;
			if (ContainsGlobalSingleton("AchievementGhosts10")) GameManager.Statistics.AchievementGhosts10 = true;
			if (ContainsGlobalSingleton("AchievementTutorial")) GameManager.Statistics.AchievementTutorial = true;
			// The keys for the four GhostCaught flags are spelled without the "s" found in the
			// property names; each key must match the text stored in the global store.
			if (ContainsGlobalSingleton("AchievementGhostCaught1")) GameManager.Statistics.AchievementGhostsCaught1 = true;
			if (ContainsGlobalSingleton("AchievementGhostCaught2")) GameManager.Statistics.AchievementGhostsCaught2 = true;
			if (ContainsGlobalSingleton("AchievementGhostCaught3")) GameManager.Statistics.AchievementGhostsCaught3 = true;
			if (ContainsGlobalSingleton("AchievementGhostCaught4")) GameManager.Statistics.AchievementGhostsCaught4 = true;
			if (ContainsGlobalSingleton("AchievementHubschrauber")) GameManager.Statistics.AchievementHubschrauber = true;
			if (ContainsGlobalSingleton("AchievementEnvironment")) GameManager.Statistics.AchievementEnvironment = true;							
			if (ContainsGlobalSingleton("AchievementDarkness")) GameManager.Statistics.AchievementDarkness = true;
			if (ContainsGlobalSingleton("AchievementHealer")) GameManager.Statistics.AchievementHealer = true;
			if (ContainsGlobalSingleton("AchievementSensor")) GameManager.Statistics.AchievementSensor = true;
			if (ContainsGlobalSingleton("AchievementWomen")) GameManager.Statistics.AchievementWomen = true;
			if (ContainsGlobalSingleton("AchievementTrain")) GameManager.Statistics.AchievementTrain = true;
			if (ContainsGlobalSingleton("AchievementExplorer")) GameManager.Statistics.AchievementExplorer = true;
			if (ContainsGlobalSingleton("AchievementPacifist1")) GameManager.Statistics.AchievementPacifist1 = true;
			if (ContainsGlobalSingleton("AchievementPacifist2")) GameManager.Statistics.AchievementPacifist2 = true;
			if (ContainsGlobalSingleton("AchievementPacifist3")) GameManager.Statistics.AchievementPacifist3 = true;
		}

		/// <summary>
		/// Reads the per-slot Settings into GameManager and rebuilds inventories, game time, map
		/// markers and story state. Only Difficulty and AITeamname1 are checked for presence; every
		/// other key is read directly.
		/// </summary>
		void LoadSingletons(int savegameID)
		{
			// The car is fetched from the car catalogue by its saved ID before its fuel level is
			// set.
			GameManager.CurrentCity = (GameManager.City)Singletons.GetInteger("City");
			GameManager.CurrentCar = GameManager.Cars.Get(Singletons.GetInteger("Car"));
			GameManager.CurrentCar.CurrentFuel = Singletons.GetFloat("CarCurrentFuel");

			// Saves without a Difficulty key load as "leicht".
			if (Singletons.ContainsKey("Difficulty"))
			{
				GameManager.BattleManager.difficulty = Singletons.GetString("Difficulty");
			}
			else
			{
				GameManager.BattleManager.difficulty = "leicht";
			}

			GameManager.Phase = (GameManager.GamePhase)Singletons.GetInteger("GamePhase");

			GameManager.Finances.Balance = Singletons.GetInteger("Money");

			// Set before the HQ fields below and before the team marker lookup, since both depend
			// on the current HQ.
			GameManager.CurrentHQID = Singletons.GetInteger("CurrentHQ");

			GameManager.CurrentHQ.StoredEctoplasma = Singletons.GetInteger("HQ_StoredEctoplasma");
			GameManager.CurrentHQ.GhostUpgradesBought = Singletons.GetInteger("HQ_BoughtGhostExtensions");
			GameManager.CurrentHQ.StorageUpgradesBought = Singletons.GetInteger("HQ_BoughtStorageExtensions");
			
			// Only AITeamname1 is checked; when it is present, AITeamname2 is read as well.
			if (Singletons.ContainsKey("AITeamname1"))
			{
				GameManager.GuiReference.AITeam1.GetComponentInChildren<UILabel>().text = Singletons.GetString("AITeamname1");
				GameManager.GuiReference.AITeam2.GetComponentInChildren<UILabel>().text = Singletons.GetString("AITeamname2");
			}
			else
			{
				// Without saved names, two different names are drawn at random from the game
				// database's AITeams table; an empty table raises SQLException.
				var result = GameManager.GameDb.QueryGeneric("SELECT * FROM AITeams");

				if (result.rows.Count == 0)
				{
					throw new SQLException("Could not load AITeam-Name");
				}

				// Random.Range with int arguments excludes the upper bound, so the index runs from
				// 0 to Count - 1.
				var row = result.rows[UnityEngine.Random.Range(0, result.rows.Count)];
				GameManager.GuiReference.AITeam1.GetComponentInChildren<UILabel>().text = DatabaseHelper.Get<string>(row, "Identifier");

				// Keeps redrawing the second name until it differs from the first.
				do
				{
					row = result.rows[UnityEngine.Random.Range(0, result.rows.Count)];
					GameManager.GuiReference.AITeam2.GetComponentInChildren<UILabel>().text = DatabaseHelper.Get<string>(row, "Identifier");
				} 
				while (GameManager.GuiReference.AITeam2.GetComponentInChildren<UILabel>().text.Equals(GameManager.GuiReference.AITeam1.GetComponentInChildren<UILabel>().text));
			}

			// Achievements come from the global store rather than the slot, so they are the same
			// whichever slot is loaded.
			LoadAchievements();
			GameManager.Statistics.FirstVisitHQ = Singletons.GetBool("FirstVisitHQ");
			GameManager.Statistics.MoneyCollected = Singletons.GetInteger("MoneyCollected");
			GameManager.Statistics.MissionsCompleted = Singletons.GetInteger("MissionsCompleted");
			GameManager.Statistics.MissionsLost = Singletons.GetInteger("MissionsLost");
			GameManager.Statistics.MissionsWon = Singletons.GetInteger("MissionsWon");
			GameManager.Statistics.SetEncounters(Singletons.GetString("Encounters"));
			GameManager.Statistics.CaughtGhosts = Singletons.GetInteger("CaughtGhosts");
			GameManager.Statistics.MissionsWonThisPhase = Singletons.GetInteger("MissionsWonThisPhase");
			GameManager.Statistics.TutorialPanic = Singletons.GetBool("TutorialPanicDone");
			GameManager.Statistics.TutorialFlee = Singletons.GetBool("TutorialFleeDone");
			GameManager.Statistics.TutorialFlee2 = Singletons.GetBool("TutorialFlee2Done");
			GameManager.Statistics.TutorialAllHunterPanicked = Singletons.GetBool("TutorialAllPanickedDone");
			GameManager.Statistics.TutorialAllHunterInsane = Singletons.GetBool("TutorialAllInsaneDone");
			
			GameManager.Statistics.TutorialGuard = Singletons.GetBool("TutorialGuard");
			GameManager.Statistics.TutorialWeaponStore = Singletons.GetBool("TutorialWeaponStore");
			GameManager.Statistics.TutorialEquipmentStore = Singletons.GetBool("TutorialEquipmentStore");
			GameManager.Statistics.TutorialDesk = Singletons.GetBool("TutorialDesk");
			GameManager.Statistics.TutorialSensor = Singletons.GetBool("TutorialSensor");
			GameManager.Statistics.TutorialImmun = Singletons.GetBool("TutorialImmun");
			GameManager.Statistics.TutorialTrapFull = Singletons.GetBool("TutorialTrapFull");
			GameManager.Statistics.TutorialTrapPlaced = Singletons.GetBool("TutorialTrapPlaced");

			GameManager.Statistics.EnvironmentSettingHouse = Singletons.GetBool("EnvironmentSettingHouse");
			GameManager.Statistics.EnvironmentSettingOffice = Singletons.GetBool("EnvironmentSettingOffice");
			GameManager.Statistics.EnvironmentSettingSubway = Singletons.GetBool("EnvironmentSettingSubway");
			GameManager.Statistics.EnvironmentSettingPark = Singletons.GetBool("EnvironmentSettingPark");
			GameManager.Statistics.EnvironmentSettingGraveyard = Singletons.GetBool("EnvironmentSettingGraveyard");
			GameManager.Statistics.EnvironmentSettingRestaurant = Singletons.GetBool("EnvironmentSettingRestaurant");
			GameManager.Statistics.MissionsCompletedWithoutHealing = Singletons.GetInteger("MissionsCompletedWithoutHealing");
            GameManager.Statistics.EnvironmentSettingHouse = Singletons.GetBool("EnvironmentSettingHouse");
            Singletons.SetBool("EnvironmentSettingHouse", GameManager.Statistics.EnvironmentSettingHouse);
            Singletons.SetBool("EnvironmentSettingOffice", GameManager.Statistics.EnvironmentSettingOffice);
            Singletons.SetBool("EnvironmentSettingSubway", GameManager.Statistics.EnvironmentSettingSubway);
            Singletons.SetBool("EnvironmentSettingPark", GameManager.Statistics.EnvironmentSettingPark);
            Singletons.SetBool("EnvironmentSettingGraveyard", GameManager.Statistics.EnvironmentSettingGraveyard);
            Singletons.SetBool("EnvironmentSettingRestaurant", GameManager.Statistics.EnvironmentSettingRestaurant);
            Singletons.SetInteger("MissionsCompletedWithoutHealing", GameManager.Statistics.MissionsCompletedWithoutHealing);
            Singletons.SetBool("EnvironmentSettingHouse", GameManager.Statistics.EnvironmentSettingHouse);
			GameManager.Statistics.HiredHunter = Singletons.GetInteger("HiredHunter");
			GameManager.Statistics.FiredHunter = Singletons.GetInteger("FiredHunter");
			GameManager.Statistics.AchievementsEarned = Singletons.GetInteger("AchievementsEarned");

			GameManager.Statistics.TutorialCarstoreState = Singletons.GetInteger("TutorialCarstoreState");
			GameManager.Statistics.TutorialCar = Singletons.GetBool("TutorialCar");
			GameManager.Statistics.TutorialEcto = Singletons.GetBool("TutorialEcto");


			// The load order differs from the save order, which is fine because each inventory is
			// found by its stored ID. The hunter items in Roster and CarSeats are created during
			// these calls.
			LoadInventory(savegameID, Singletons.GetInteger("CarInventoryID"), GameManager.CarInventory);
			LoadInventory(savegameID, Singletons.GetInteger("HQInventoryID"), GameManager.HQInventory);
			LoadInventory(savegameID, Singletons.GetInteger("Market"), GameManager.Market);
			LoadInventory(savegameID, Singletons.GetInteger("Roster"), GameManager.Roster);
			LoadInventory(savegameID, Singletons.GetInteger("CarSeats"), GameManager.CarSeats);

			// Restores the game clock from the date and time parts stored as separate keys.
			GameManager.GameTimeSimulator.Set(Singletons.GetInteger("DateTime_Year"), Singletons.GetInteger("DateTime_Day"), Singletons.GetInteger("DateTime_Month"), Singletons.GetInteger("DateTime_Hour"), Singletons.GetInteger("DateTime_Minute"));

			// The team marker is placed on the HQ marker at index CurrentHQID, which must be a
			// valid index into HQs.
			GameManager.CurrentTeamPositionOnMap = GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID];

			GameManager.MarkerManager.GetMarker().Team.transform.position = GameManager.CurrentTeamPositionOnMap.transform.position;

			// Each current ghost marker is switched on or off depending on whether its name is in
			// the saved comma-separated list.
			var activeGhosts = Singletons.GetString("ActiveGhosts").Split(',').ToList();
			foreach (var ghostMarker in GameManager.GhostManager.GetCurrent())
			{
				ghostMarker.SetActive(activeGhosts.Contains(ghostMarker.name));
			}
			GameManager.MarkerManager.GetMarker().BossMarker1.SetActive(Singletons.GetBool("Boss1Active"));
			GameManager.MarkerManager.GetMarker().BossMarker2.SetActive(Singletons.GetBool("Boss2Active"));

			// The story state machine is restarted before the saved state is applied.
			GameManager.StoryController.Fsm.Stop();
			GameManager.StoryController.Fsm.Start();

			GameManager.StoryState = Singletons.GetInteger("StoryState");
			//Endmelding bei Steveship abfangen
			if (GameManager.StoryState == 30) //Steveship
				GameManager.StoryState = 29; //Stadt 4 Intro

			// For example, a stored state of 12 sends Goto12, while a stored 30 was replaced above
			// and sends Goto29.
			GameManager.StoryController.SendEvent("Goto" + GameManager.StoryState);
			Debug.Log("GameManager.StoryState: " + GameManager.StoryState);

			GameManager.Finances._daycount = Singletons.GetInteger("FinanceDayCount");
		}

		/// <summary>
		/// Rebuilds the newspaper state: it clears the published list and reloads all news, then
		/// replays the saved IDs in EntryID order. Each ID is added to PublishedNews and removed
		/// from AvailableNews.
		/// </summary>
		static void LoadKnownNewspaper(int savegameID)
		{
			GameManager.Newspaper.PublishedNews.Clear();
			GameManager.Newspaper.LoadNews();
			var result = GameManager.SavegameDB.QueryGeneric("SELECT * FROM KnownNewspapers WHERE SavegameID = ? ORDER BY EntryID ASC", savegameID);

			foreach (var row in result.rows)
			{
				// load the id of the currently processed entry.
				var newsID = DatabaseHelper.Get<int>(row, "NewspaperID");

				// mark the entry as published
				GameManager.Newspaper.PublishedNews.Add(newsID);
				
				// RemoveAll drops every available entry with this ID and does nothing if none is
				// left.
				GameManager.Newspaper.AvailableNews.RemoveAll(p => p.ID == newsID);
			}

			// Opens the latest entry only after all saved news has been restored.
			GameManager.Newspaper.OpenLatest(true);
		}

		/// <summary>
		/// Returns the slot's display name from its Savegames row, or an empty string when the slot
		/// has no row.
		/// </summary>
		[PublicAPI]
		public string GetSavegameText(int slotID)
		{
			var result = GameManager.SavegameDB.QueryGeneric("SELECT * FROM Savegames WHERE SavegameID = ?", slotID);

			var text = string.Empty;
			if (result.rows.Count > 0)
			{
				text = DatabaseHelper.Get<string>(result.rows[0], "Name");
			}
			return text;
		}

		/// <summary>
		/// Checks only whether the key is present; the stored value is not read.
		/// </summary>
		public bool ContainsGlobalSingleton(string key)
		{
			return GlobalSingletons.ContainsKey(key);
		}

		public T GetGlobalSingleton<T>(string key)
		{
			return GlobalSingletons.GetValue<T>(key);
		}

		/// <summary>
		/// Updates the in-memory global store, then rewrites all rows under SavegameID 99 from it,
		/// so each call costs one delete plus one insert per stored key.
		/// </summary>
		public void SetGlobalSingleton<T>(string key, T value)
		{
			GlobalSingletons.SetValue(key, value);
			DatabaseHelper.QueryDelete(GameManager.SavegameDB, "Singletons", new string[] { "SavegameID" }, new object[] { 99 });
			int counter = 0;
			foreach (var entry in GlobalSingletons)
			{
				counter++;
				DatabaseHelper.QueryInsert(GameManager.SavegameDB, "Singletons", new[] { "SavegameID, Key, Value" }, new object[] { 99, entry.Key, entry.Value });
			}
		}
	}
}
