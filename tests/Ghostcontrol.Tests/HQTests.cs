/*
 * Tests the headquarters, the stores and the inventory screens through the player's clicks and
 * drags on GUI paths. Each test starts from a new game, or from a helper that carries one further.
 * InHQ enters HQ1 and closes its tutorial. PhaseTwo saves in the HQ, rewrites the phase and the
 * money in the savegame database and loads the save back. AtTheEquipmentStore drives to the
 * equipment store. The assertions read money, slots and seats from the GameManager statics, and
 * their arithmetic assumes that a new game starts with 10000.
 */
using System.Linq;
using Ghostcontrol.Host;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Xunit;

namespace Ghostcontrol.Tests
{
	// The stores, the HQ, the team and the inventories, as the player reaches them from the city map.
	public class HQTests
	{
		/// <summary>
		/// Prefixes joined with slot names to make the paths that the click and drag commands take.
		/// Window addresses the instantiated hunter inventory window under its "(Clone)" name.
		/// </summary>
		const string Store = "GUI/Stores/EquipmentStore/", Equip = "GUI/HQ/EquipmentManagement/", Window = "GUI/HunterInventories/HunterInventoryParent/HunterInventory(Clone)/";

		static int Money
		{
			// Read live on each access, so a value saved in a local before an action can be
			// compared with the value after it.
			get { return GameManager.Finances.Balance; }
		}

		static Hunter Leader
		{
			// Whoever sits first in the car at the moment of access; this is not a fixed hunter
			// once seats change.
			get { return GameManager.GetHunterInCar()[0]; }
		}

		// A new game, entered into the HQ and its tutorial clicked through.
		static Game InHQ()
		{
			var game = Game.NewGame();
			game.Run("click London/Streets/HQ1", "frames 2");
			// The HQ tutorial takes four closes, as the gate test shows: three that show an arrow
			// each and one that ends the tutorial.
			for (int i = 0; i < 4; i++)
				game.Run("click GUI/Tutorial/closeButton", "frames 2");
			return game;
		}

		// A game saved in the HQ and loaded back as a game of the second phase with that money (only the story's state
		// machines, which are not here, move the phase on), leaving the HQ for the city map.
		static Game PhaseTwo(int money)
		{
			var game = InHQ();
			// The safe opens the savegame dialog, and the game is saved into slot 1.
			game.Run("click Level/HQGarage*/HQ/Safe", "click GUI/SavegameDlg/Slot1/SaveButton", "frames 2");
			// Only the saved rows are changed, so the phase and the money take effect only after
			// slot 1 is loaded again.
			GameManager.SavegameDB.Execute("UPDATE Singletons SET Value = '2' WHERE Key = 'GamePhase'");
			GameManager.SavegameDB.Execute("UPDATE Singletons SET Value = ? WHERE Key = 'Money'", money.ToString());
			game.Run("click GUI/MainGui/Smartphone/HomePage/Load", "click GUI/SavegameDlg/Slot1/LoadButton", "frames 2");
			// After the load, the hunters that the battle manager holds are those in the car.
			Assert.Equal(GameManager.GetHunterInCar(), GameManager.BattleManager.Hunters);
			game.Run("click Level/HQGarage*/HQ/Gate");
			Assert.Equal(GameManager.GamePhase.Two, GameManager.Phase);
			return game;
		}

		static Game AtTheEquipmentStore()
		{
			var game = Game.NewGame();
			// Three hundred frames give the car time to reach the store and open it.
			game.Run("click London/Streets/EquipStore", "frames 300");
			Assert.True(GameManager.GuiReference.Stores.EquipmentStore.Main.activeSelf);
			return game;
		}

		[Fact]
		public void EntersTheHQStepsThroughItsTutorialAndLeavesByTheGate()
		{
			var game = Game.NewGame();
			game.Run("click London/Streets/HQ1", "frames 2");
			Assert.Equal(SceneManager.Scene.HQ, GameManager.SceneManager.CurrentScene);
			// The HQ object is looked up by its tag in the newly loaded scene.
			HeadquarterReference hq = GameObject.FindGameObjectWithTag("HQ").GetComponent<HeadquarterReference>();
			Assert.True(GameManager.GuiReference.Team.Main.activeSelf);
			Assert.Equal("Your car", GameManager.GuiReference.Tutorial.HeaderLabel.text);
			Assert.True(hq.ArrowCar.activeSelf);
			// Each close of the tutorial shows the next arrow in turn: desk, gate and then safe.
			foreach (GameObject arrow in new[] { hq.ArrowDesk, hq.ArrowGate, hq.ArrowSafe })
			{
				Assert.False(arrow.activeSelf);
				game.Run("click GUI/Tutorial/closeButton", "frames 2");
				Assert.True(arrow.activeSelf);
			}
			game.Run("click GUI/Tutorial/closeButton", "frames 2");
			Assert.False(GameManager.GuiReference.Tutorial.Main.activeSelf);
			// The finished tutorial clears FirstVisitHQ, so the second visit below shows none of
			// the arrows.
			Assert.False(GameManager.Statistics.FirstVisitHQ);

			game.Run("click Level/HQGarage*/HQ/Gate");
			Assert.Equal(SceneManager.Scene.CityLondon, GameManager.SceneManager.CurrentScene);
			Assert.False(GameManager.GuiReference.Team.Main.activeSelf);
			Assert.True(GameManager.MarkerManager.GetMarker().Team.activeSelf);

			game.Run("click London/Streets/HQ1", "frames 2");
			// Entering again loads a new HQ scene, so the reference is looked up afresh.
			hq = GameObject.FindGameObjectWithTag("HQ").GetComponent<HeadquarterReference>();
			Assert.DoesNotContain(new[] { hq.ArrowCar, hq.ArrowDesk, hq.ArrowGate, hq.ArrowSafe, hq.ArrowEctoTank }, arrow => arrow.activeSelf);
		}

		[Fact]
		public void HiresAndFiresAHunterAtTheDesk()
		{
			var game = InHQ();
			// the market fills at the next day
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF", "frames 2000", "click GUI/MainGui/TimeFrame/ButtonPause", "click Level/HQGarage*/HQ/Desk");
			// Market and roster contents are keyed by slot number, so key 1 is the hunter in the
			// first market slot.
			Hunter hired = ((HunterItem)GameManager.Market.Contents[1]).ReferencedHunter;
			int before = Money;
			// The first click only shows the Sure confirmation; the second click hires and charges
			// HireCosts.
			game.Run("click GUI/HQ/TeamManagement/Market/1_Slot/Button");
			Assert.True(Commands.Find("GUI/HQ/TeamManagement/Market/1_Slot/Sure").activeSelf);
			game.Run("click GUI/HQ/TeamManagement/Market/1_Slot/Button");
			Assert.Equal(before - hired.Profile.HireCosts, Money);
			Assert.Same(hired, ((HunterItem)GameManager.Roster.Contents[1]).ReferencedHunter);
			Assert.Equal(5, GameManager.Market.Contents.Count);

			game.Run("click GUI/HQ/TeamManagement/Market/2_Slot/Button", "click GUI/HQ/TeamManagement/Market/2_Slot/Button");
			Hunter second = ((HunterItem)GameManager.Roster.Contents[2]).ReferencedHunter;
			// Firing also takes two clicks. The roster is then left with only the second hire, and
			// the fired hunter's object is destroyed.
			game.Run("click GUI/HQ/TeamManagement/Roster/1_Slot/Button", "click GUI/HQ/TeamManagement/Roster/1_Slot/Button", "frames 2");
			Assert.Single(GameManager.Roster.Contents);
			Assert.True(hired.Gameobject == null);
			game.Run("click GUI/HQ/TeamManagement/Close");
			Assert.False(GameManager.ContainsState(GameManager.GameState.StoreOpened));

			// the other one takes the second seat of the car and joins the team in the HQ
			game.Run("click Level/HQGarage*/HQ/Car", "click GUI/Tutorial/closeButton", "drag " + Equip + "Roster/02_Slot/Icon " + Equip + "Seats/02_Slot/Background");
			Assert.Equal(2, GameManager.CarSeats.Contents.Count);
			// The battle team follows the car seats, so the new hunter becomes Hunters[1] with
			// Index 1 and fills the second team panel.
			Assert.Equal(new[] { Leader, second }, GameManager.BattleManager.Hunters);
			Assert.Equal(1, second.Index);
			Assert.True(GameManager.GuiReference.Team.Hunter2.MainPanel.gameObject.activeSelf);
			Assert.Equal(second.Profile.Name, GameManager.GuiReference.Team.Hunter2.Name.text);
		}

		[Fact]
		public void BuysAndSellsInTheEquipmentStore()
		{
			var game = AtTheEquipmentStore();
			// drag the aiming glasses onto a free car slot, right-click a pocket trap into the car
			game.Run("drag " + Store + "EquipStore/8_Slot/Icon " + Store + "CarInv/4_Slot/Background", "click " + Store + "EquipStore/1_Slot/Icon right");
			// The two purchases cost 1200 and 400, which leaves 10000 - 1600 = 8400.
			Assert.Equal(10000 - 1200 - 400, Money);
			Assert.Equal("Other4", Commands.Find(Store + "CarInv/4_Slot/Icon").GetComponent<UISprite>().spriteName);
			Assert.Equal("Pocket Trap", GameManager.CarInventory.Contents[5].Name);

			// after the store closes the items sell by the sell factor: by right click, or dragged onto the store
			game.Run("click " + Store + "Close", "click London/Streets/EquipStore");
			// After the store is reopened, the items no longer count as bought recently.
			Assert.False(GameManager.CarInventory.Contents[1].BoughtRecently);
			game.Run("click " + Store + "CarInv/1_Slot/Icon right", "drag " + Store + "CarInv/2_Slot/Icon " + Store + "EquipStore/3_Slot/Icon");
			// 8400 + 400 + 200 = 9000: the two car items sold by right click and by drag.
			Assert.Equal(10000 - 1600 + 400 + 200, Money);
			Assert.False(GameManager.CarInventory.Contents.ContainsKey(1) || GameManager.CarInventory.Contents.ContainsKey(2));
			// a hunter dragged onto the store stays in his seat
			game.Run("drag " + Store + "CarSeats/01_Slot/Icon " + Store + "EquipStore/3_Slot/Icon");
			Assert.True(GameManager.CarSeats.Contents.ContainsKey(1));
			game.Run("click " + Store + "Close");
			Assert.False(GameManager.ContainsState(GameManager.GameState.StoreOpened));
		}

		[Fact]
		public void TheStoreRefusesAFullCarAndWhatIsTooDear()
		{
			var game = AtTheEquipmentStore();
			for (int i = 0; i < 3; i++)
				game.Run("click " + Store + "EquipStore/11_Slot/Icon right");
			// "show GUI/Camera" prints the camera's view, and Run returns that output together
			// with the log, which is where the full-storage message appears.
			Assert.Contains("The storage is full", game.Run("click " + Store + "EquipStore/11_Slot/Icon right", "show GUI/Camera"));
			Assert.True(GameManager.CarInventory.IsFull);
			// Three buys at 2200 each leave 10000 - 6600 = 3400.
			Assert.Equal(10000 - 3 * 2200, Money);

			// a right click on the seat opens the hunter's inventory: the shock rod is bought onto the hunter once
			game.Run("click " + Store + "CarSeats/01_Slot/Icon right", "drag " + Store + "EquipStore/11_Slot/Icon " + Window + "Grid/1_Slot/Background",
				"drag " + Store + "EquipStore/11_Slot/Icon " + Window + "Grid/2_Slot/Background");
			// 3400 - 2200 = 1200, so only the first of the two drags is charged.
			Assert.Equal(1200, Money);
			Assert.True(Leader.Profile.Inventory.Contents.ContainsKey(1));
			Assert.False(Leader.Profile.Inventory.Contents.ContainsKey(2));
		}

		[Fact]
		public void BuysACarAtTheCarDealer()
		{
			var game = PhaseTwo(50000);
			// 1200 frames give the car time to reach the car dealer.
			game.Run("click London/Streets/CarStore", "frames 1200");
			Assert.Equal("Already owned", Commands.Find("GUI/Stores/CarStore/Grid/1_CarItem/ButtonCaption").GetComponent<UILabel>().text);
			game.Run("click GUI/Stores/CarStore/Grid/2_CarItem/Button");
			Assert.Equal(2, GameManager.CurrentCar.Stats.ID);
			// 50000 - 38000 = 12000 is what the second car costs, and the new car brings three
			// seats and eight inventory slots.
			Assert.Equal(38000, Money);
			Assert.Equal(3, GameManager.CarSeats.Slots);
			Assert.Equal(8, GameManager.CarInventory.Slots);
			Assert.Equal("Already owned", Commands.Find("GUI/Stores/CarStore/Grid/2_CarItem/ButtonCaption").GetComponent<UILabel>().text);
		}

		[Fact]
		public void BuysAnotherHQ()
		{
			var game = PhaseTwo(50000);
			// BuyHQ3 opens no purchase window.
			game.Run("click London/Streets/BuyHQ3");
			Assert.False(GameManager.GuiReference.PurchaseHQ.Main.activeSelf);
			game.Run("click London/Streets/BuyHQ2");
			Assert.Equal("£30000", GameManager.GuiReference.PurchaseHQ.Button.text);
			game.Run("click GUI/PurchaseHQ/Buy", "frames 2");
			// HQ ID 1 is the second HQ, which matches HQs[1] on the marker; the team moves into
			// the loft scene.
			Assert.Equal(1, GameManager.CurrentHQID);
			Assert.Equal(20000, Money);
			Assert.Equal(SceneManager.Scene.HQ, GameManager.SceneManager.CurrentScene);
			Assert.NotNull(Commands.Find("Level/HQLoft*/HQ/Desk"));
			Assert.Same(GameManager.MarkerManager.GetMarker().HQs[1], GameManager.CurrentTeamPositionOnMap);
		}

		[Fact]
		public void RefusesWhatThereIsNoMoneyForAndWhatTheHuntersCantUse()
		{
			var game = PhaseTwo(11000);
			// 11000 cannot pay the HQ's 30000 or the second car's 12000, so the HQ ID, the car and
			// the money all stay as they were.
			game.Run("click London/Streets/BuyHQ2", "click GUI/PurchaseHQ/Buy", "click GUI/PurchaseHQ/Close");
			Assert.Equal(0, GameManager.CurrentHQID);
			game.Run("click London/Streets/CarStore", "frames 1200", "click GUI/Stores/CarStore/Grid/2_CarItem/Button", "click GUI/Stores/CarStore/Close");
			Assert.Equal(1, GameManager.CurrentCar.Stats.ID);
			Assert.Equal(11000, Money);

			// the long ranger needs an aim of 40
			Assert.True(Leader.Profile.CurrentAim < 40);
			game.Run("click London/Streets/EquipStore", "frames 600", "click " + Store + "CarSeats/01_Slot/Icon right");
			// The Long Ranger's slot is looked up by the item's name, not taken as a fixed number.
			string rifle = GameManager.GuiReference.Stores.EquipmentStore.Inventory.Contents.Single(item => item.Value.Name == "Long Ranger").Key + "_Slot";
			game.Run("drag " + Store + "EquipStore/" + rifle + "/Icon " + Window + "Grid/1_Slot/Background");
			// The refused drag leaves the hunter's first slot empty and charges nothing.
			Assert.False(Leader.Profile.Inventory.Contents.ContainsKey(1));
			Assert.Equal(11000, Money);
		}

		[Fact]
		public void MovesItemsAndHuntersOnTheHQEquipmentScreen()
		{
			var game = InHQ();
			game.Run("click Level/HQGarage*/HQ/Car", "click GUI/Tutorial/closeButton");
			// Closing the car tutorial sets TutorialCar.
			Assert.True(GameManager.Statistics.TutorialCar);
			Assert.Equal(GameManager.Localization.GetString("StoreHQStorage"), GameManager.GuiReference.HQ.EquipmentManagement.HQInventoryHeader.text);
			BasicItem beamer = GameManager.CarInventory.Contents[1];
			game.Run("drag " + Equip + "CarInv/01_Slot/Icon " + Equip + "HQInv/01_Slot/Background");
			Assert.Equal(beamer.Name, GameManager.HQInventory.Contents[1].Name);
			Assert.False(GameManager.CarInventory.Contents.ContainsKey(1));
			// The emptied slot hides its icon.
			Assert.False(Commands.Find(Equip + "CarInv/01_Slot/Icon").activeSelf);

			// the leader leaves the car for the roster
			Hunter leader = Leader;
			game.Run("drag " + Equip + "Seats/01_Slot/Icon " + Equip + "Roster/01_Slot/Background");
			// With the leader moved to the roster, no seat is taken.
			Assert.Empty(GameManager.CarSeats.Contents);
			Assert.Same(leader, ((HunterItem)GameManager.Roster.Contents[1]).ReferencedHunter);
			game.Run("click " + Equip + "Close");
			Assert.False(GameManager.ContainsState(GameManager.GameState.StoreOpened));
		}

		// An item's effect changes the hunter's values when equipped and back when taken off
		[Fact]
		public void EquipsSwapsAndTrashesItemsOnAHunterWithTheirEffects()
		{
			var game = InHQ();
			// Clicking a seat opens that hunter's inventory window, which the Window paths below
			// address.
			game.Run("click Level/HQGarage*/HQ/Car", "click GUI/Tutorial/closeButton", "click " + Equip + "Seats/01_Slot/Icon");
			int constitution = Leader.Profile.CurrentConstitution, max = Leader.Profile.Constitution.Max;
			// the overalls (constitution +5) off the hunter into the HQ storage, and back on
			game.Run("drag " + Window + "Grid/5_Slot/Icon " + Equip + "HQInv/01_Slot/Background");
			// Taking the overalls off lowers both the current and the maximum constitution by 5,
			// and putting them back restores both.
			Assert.Equal(constitution - 5, Leader.Profile.CurrentConstitution);
			Assert.Equal(max - 5, Leader.Profile.Constitution.Max);
			game.Run("drag " + Equip + "HQInv/01_Slot/Icon " + Window + "Grid/5_Slot/Background");
			Assert.Equal(constitution, Leader.Profile.CurrentConstitution);
			Assert.Equal(max, Leader.Profile.Constitution.Max);

			// a swap with the car's beamer, then the beamer into the trash slot, where the next item replaces it
			game.Run("drag " + Equip + "CarInv/01_Slot/Icon " + Window + "Grid/5_Slot/Icon");
			Assert.Equal("Beamer B1", Leader.Profile.Inventory.Contents[5].Name);
			Assert.Equal(constitution - 5, Leader.Profile.CurrentConstitution);
			// Slot 9 is the trash. The pocket trap dropped there replaces the beamer, which is
			// then gone from both the hunter and the car.
			game.Run("drag " + Window + "Grid/5_Slot/Icon " + Window + "Grid/9_Slot/Background", "drag " + Equip + "CarInv/02_Slot/Icon " + Window + "Grid/9_Slot/Background");
			Assert.Equal("Pocket Trap", Leader.Profile.Inventory.Contents[9].Name);
			Assert.Single(Leader.Profile.Inventory.Contents);
			Assert.DoesNotContain(GameManager.CarInventory.Contents.Values, item => item.Name == "Beamer B1");
		}

		[Fact]
		public void OpensBringsToFrontAndClosesAHuntersInventoryWindow()
		{
			var game = InHQ();
			GUIInventory windows = GameManager.GuiReference.HunterInventories;
			game.Run("click GUI/Team/Hunter1");
			// Open windows are keyed by the hunter's name.
			GameObject window = windows.OpenWindows[Leader.Profile.Name];
			Assert.Equal(Leader.Profile.Name, window.GetComponent<Selnotor.Ghostcontrol.Interface.HunterInventoryGUIReference>().HunterName.text);
			Assert.Equal("Other6", Commands.Find(Window + "Grid/5_Slot/Icon").GetComponent<UISprite>().spriteName);

			// a double click on the hunter's seat: the same window, in front
			game.Run("click Level/HQGarage*/HQ/Car", "click GUI/Tutorial/closeButton", "click " + Equip + "Seats/01_Slot/Icon", "click " + Equip + "Seats/01_Slot/Icon");
			Assert.Single(windows.OpenWindows);
			Assert.Equal(-100, window.transform.localPosition.z);
			game.Run("click " + Window + "Close", "frames 2");
			Assert.Empty(windows.OpenWindows);
			// Unity's == reports a destroyed GameObject as null, which a plain null check on the
			// reference would not.
			Assert.True(window == null);
		}

		[Fact]
		public void OpensTheCurrentHuntersWindowInBattleByKeyAndByItsPortrait()
		{
			var game = Battle.Mission();
			GUIInventory windows = GameManager.GuiReference.HunterInventories;
			string name = GameManager.BattleManager.CurrentHunter.Profile.Name;
			game.Run("frames 60", "key I");
			Assert.Equal(new[] { name }, windows.OpenWindows.Keys);
			game.Run("click " + Window + "Close", "frames 2", "click GUI/Team/Hunter1/Portrait");
			Assert.Equal(new[] { name }, windows.OpenWindows.Keys);
		}

		[Fact]
		public void EnlargesTheEctoTank()
		{
			var game = InHQ();
			game.Run("click Level/HQGarage*/HQ/EctoTank", "click GUI/Tutorial/closeButton");
			// The garage's tank starts at 100. Its fuel option stays hidden while no ecto motor is
			// fitted.
			Assert.Equal("100", GameManager.GuiReference.Ectotank.EctoLevelHigh.text);
			Assert.False(GameManager.GuiReference.Ectotank.Fuel1.gameObject.activeSelf);
			Assert.Equal(GameManager.Localization.GetString("EctoMotorNeeded"), GameManager.GuiReference.Ectotank.FuelNotAvailable.text);
			game.Run("click GUI/Ectotank/UpgradeGroup/Upgrade", "click GUI/Ectotank/UpgradeGroup/Upgrade");
			// Two upgrades at 2000 each leave 6000 and a capacity of 200, and show the second
			// ghost storage set.
			Assert.Equal(10000 - 2 * 2000, Money);
			Assert.Equal("200", GameManager.GuiReference.Ectotank.EctoLevelHigh.text);
			Assert.True(Commands.Find("Level/HQGarage*/HQ/GhostStorageSet2").activeSelf);
			// the garage's tank takes two upgrades
			Assert.False(GameManager.GuiReference.Ectotank.UpgradeGroup.activeSelf);
			game.Run("click GUI/Ectotank/Close");
			Assert.False(GameManager.ContainsState(GameManager.GameState.StoreOpened));
		}
	}
}
