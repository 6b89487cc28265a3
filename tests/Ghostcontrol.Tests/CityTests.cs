/*
 * Plays a freshly started game on the city map the way a player would, with clicks on scene paths,
 * keys and frame steps, and then checks the GameManager statics and GUI references for the result.
 * Each test starts from Game.NewGame. The helpers poll game time in steps of 30 frames until a
 * condition holds, and assert afterwards, so a timeout fails the test instead of hanging it. Calls
 * are reached by waiting for the phone to ring. Ghosts are reached by answering a call, and stores
 * and the hospital by clicking their street marker.
 */
using System.Linq;
using Garvetra.Helper;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Xunit;
using Pages = Selnotor.Ghostcontrol.Management.Smartphone;

namespace Ghostcontrol.Tests
{
	// The city map: the smartphone, the news, the phone calls, driving, the hospital and the gas station.
	public class CityTests
	{
		/// <summary>
		/// The getter is evaluated on each access instead of being cached, so every test reads the
		/// smartphone of the scene that its own Game loaded.
		/// </summary>
		static Pages Phone { get { return GameManager.GuiReference.MainGui.Smartphone; } }

		static GameObject Street(string name)
		{
			// Street markers are looked up by their path under London/Streets; GameObject.Find
			// gives null for a name that is not there.
			return GameObject.Find("London/Streets/" + name);
		}

		// Game time runs until the phone rings.
		static void WaitForCall(Game game)
		{
			// The loop runs at most 200 rounds of 30 frames, 6000 frames in all, and stops early
			// once the phone rings.
			for (int i = 0; i < 200 && !GameManager.Smartphone.isRinging; i++)
				game.Run("frames 30");
			// Without this assert, a phone that never rang would leave the test going on with no
			// current call.
			Assert.True(GameManager.Smartphone.isRinging);
		}

		static void WaitFor(Game game, System.Func<bool> condition)
		{
			// Same bound as WaitForCall; the condition is evaluated once more in the assert, so it
			// must read live state and not a value captured before the wait.
			for (int i = 0; i < 200 && !condition(); i++)
				game.Run("frames 30");
			Assert.True(condition());
		}

		static GameObject ActiveGhost()
		{
			// SingleOrDefault gives null when no ghost is active and throws when more than one is,
			// so the tests that use it also demand at most one ghost on the map.
			return GameManager.GhostManager.GetActiveGhosts().SingleOrDefault();
		}

		[Fact]
		public void TheSmartphoneSlidesAwayAndBackAndSwitchesItsPages()
		{
			var game = Game.NewGame();
			// The arrow's parent is the body that slides, so its local y shows whether the phone
			// is out (0) or away (-300).
			Transform phone = Phone.Arrow.transform.parent;

			game.Run("click GUI/MainGui/Smartphone/Arrow", "frames 30");
			Assert.False(GameManager.ToggleSmartphone.Visible);
			// The precision of one decimal place allows the slide to end within rounding of the
			// target after 30 frames.
			Assert.Equal(-300f, phone.localPosition.y, 1);
			Assert.Equal("GUI-Smartphone-Close", Phone.Arrow.spriteName);

			// Escape brings the phone back, just as a second click on the arrow would.
			game.Run("key Escape", "frames 30");
			Assert.True(GameManager.ToggleSmartphone.Visible);
			Assert.Equal(0f, phone.localPosition.y, 1);

			game.Run("click GUI/MainGui/Smartphone/HomePage/News");
			Assert.True(Phone.NewsPage.activeSelf);
			Assert.False(Phone.HomePage.activeSelf);
			game.Run("click GUI/MainGui/Smartphone/NewsPage/Home");
			Assert.True(Phone.HomePage.activeSelf);
			Assert.False(Phone.NewsPage.activeSelf);
		}

		[Fact]
		public void TheDailyNewsArrivesAndTheArticlesAreBrowsed()
		{
			var game = Game.NewGame();
			UILabel heading = Phone.NewspaperContent.Heading;
			// Fast forward until the first day's news is published; publishing it pauses the game,
			// as asserted below.
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF");
			WaitFor(game, () => GameManager.Newspaper.PublishedNews.Count == 1);
			string first = heading.text;
			Assert.NotEqual("", first);
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);

			game.Run("click GUI/MainGui/TimeFrame/ButtonFF");
			WaitFor(game, () => GameManager.Newspaper.PublishedNews.Count == 2);
			// The second news can arrive while a call rings, so the test waits for the ringing to
			// stop before reading which page is shown.
			WaitFor(game, () => !GameManager.Smartphone.isRinging);
			Assert.True(Phone.NewsPage.activeSelf);
			string second = heading.text;
			// The newest article is shown, so only the left arrow, back to older news, can be
			// used.
			Assert.True(Phone.NewspaperControls.ArrowLeft.enabled);
			Assert.False(Phone.NewspaperControls.ArrowRight.enabled);

			game.Run("click GUI/MainGui/Smartphone/NewsPage/NewspaperControls/ArrowLeft");
			Assert.Equal(first, heading.text);
			Assert.False(Phone.NewspaperControls.ArrowLeft.enabled);
			game.Run("click GUI/MainGui/Smartphone/NewsPage/NewspaperControls/ArrowRight");
			Assert.Equal(second, heading.text);
		}

		// A call raised over game time and answered
		[Fact]
		public void ACallRingsAndSpaceTakesIt()
		{
			var game = Game.NewGame();
			WaitForCall(game);
			Call call = GameManager.Smartphone.CurrentCall;
			Assert.True(Phone.CallPage.activeSelf);
			Assert.Contains(call, GameManager.CallManager.ActiveCalls);

			// Space answers the ringing call. The call window opens with the call's text, the game
			// pauses, and the call leaves the active list.
			game.Run("key Space");
			Assert.False(GameManager.Smartphone.isRinging);
			Assert.True(GameManager.GuiReference.MainGui.PhoneCall.Main.activeSelf);
			Assert.Equal(call.Text, GameManager.GuiReference.MainGui.PhoneCall.Text.text);
			Assert.True(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);
			Assert.DoesNotContain(call, GameManager.CallManager.ActiveCalls);
		}

		// A call declined, or missed while the day's news came in, rings again later; the phone goes back to the page under it.
		[Fact]
		public void ACallDeclinedOrMissedRingsAgainLaterAndBringsNoGhost()
		{
			var game = Game.NewGame();
			WaitForCall(game);
			Call call = GameManager.Smartphone.CurrentCall;
			// Two frames let the phone return to the page it showed before the call.
			game.Run("click GUI/MainGui/Smartphone/CallPage/Decline", "frames 2");
			Assert.False(GameManager.Smartphone.isRinging);
			Assert.True(Phone.HomePage.activeSelf);
			Assert.False(Phone.CallPage.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.Null(ActiveGhost());

			WaitForCall(game);
			// A declined call stays active, and it is this same object that rings again.
			Assert.Same(call, GameManager.Smartphone.CurrentCall);
			// While the call page is up, the news is forced to update, so the day's news comes in
			// during the ring. The loop ends only when the ringing stops, and then the news page,
			// not the call page, must be showing.
			while (GameManager.Smartphone.isRinging)
			{
				if (Phone.CallPage.activeSelf)
					GameManager.Newspaper.UpdateNews();
				game.Run("frames 1");
			}
			Assert.True(Phone.NewsPage.activeSelf);
			Assert.False(Phone.CallPage.activeSelf);
			// A call that is missed this way also stays active and still brings no ghost.
			Assert.Contains(call, GameManager.CallManager.ActiveCalls);
			Assert.Null(ActiveGhost());
		}

		[Fact]
		public void AMissionCallAnsweredWithTheKeysPutsItsGhostOnTheMap()
		{
			var game = Game.NewGame();
			WaitForCall(game);
			game.Run("key Space");
			PhoneCall window = GameManager.GuiReference.MainGui.PhoneCall;
			string text = window.Text.text;
			// The level setting of the first answer is read before choosing, so it can be compared
			// with the ghost that the call creates.
			string setting = window.Answer1.LevelSetting;

			// The second answer changes the call's text and hides that answer, leaving the first
			// answer to accept the mission.
			game.Run("key Alpha2");
			Assert.NotEqual(text, window.Text.text);
			Assert.False(window.Answer2.gameObject.activeSelf);

			// Accepting closes the window, leaves the PhoneCall state and enables play again, and
			// one active ghost carries the answer's setting.
			game.Run("key Alpha1", "frames 2");
			Assert.False(window.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.True(GameManager.GuiReference.MainGui.TimeFrame.ButtonPlay.isEnabled);
			LoadLevel ghost = ActiveGhost().GetComponent<LoadLevel>();
			Assert.Equal(setting, ghost.LevelSetting);
			Assert.False(ghost.UseFixedID);
			Assert.Equal(48, ghost.Lifetime);
		}

		// After the HQ tutorial the next call is the tutorial's: its ghost stays until the team comes.
		[Fact]
		public void TheTutorialCallShowsTheTutorialGhost()
		{
			var game = Game.NewGame();
			// Setting the flag by hand puts the game where the HQ tutorial leaves it, so the next
			// call answered is the tutorial's.
			GameManager.GuiReference.Tutorial.HQTutorialCallNecessary = true;
			WaitForCall(game);
			game.Run("key Space", "key Alpha1", "frames 2");
			GameObject tutorial = GameManager.MarkerManager.GetMarker().TutorialGhost;
			Assert.True(tutorial.activeInHierarchy);
			// The tutorial ghost is a marker object of its own, with a lifetime of int.MaxValue,
			// and it is not counted among the active ghosts, so ActiveGhost stays null.
			Assert.Equal(int.MaxValue, tutorial.GetComponent<LoadLevel>().Lifetime);
			Assert.False(GameManager.GuiReference.MainGui.PhoneCall.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.Null(ActiveGhost());
		}

		[Fact]
		public void DecliningInTheCallWindowBringsNoGhost()
		{
			var game = Game.NewGame();
			WaitForCall(game);
			// Alpha3 picks the third answer, which ends the call without creating a ghost and
			// enables play again.
			game.Run("key Space", "key Alpha3", "frames 2");
			Assert.False(GameManager.GuiReference.MainGui.PhoneCall.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.True(GameManager.GuiReference.MainGui.TimeFrame.ButtonPlay.isEnabled);
			Assert.Null(ActiveGhost());
		}

		[Fact]
		public void TheGhostMarkerSendsTheCarAlongTheStreetsToTheBattleTutorial()
		{
			var game = Game.NewGame();
			WaitForCall(game);
			game.Run("key Space", "key Alpha1", "frames 2");
			GameObject ghost = ActiveGhost();
			Car car = GameManager.CurrentCar;

			// The clickable part of a ghost marker is a child that has the marker's own name.
			game.Run("click London/Streets/" + ghost.name + "/" + ghost.name);
			Assert.True(GameManager.ContainsState(GameManager.GameState.Driving));
			Assert.True(GameManager.GuiReference.StopSign.activeSelf);
			// from HQ1 onto the main street at Crossing1, along it to the ghost's crossing, then to the ghost
			Junction crossing = ghost.transform.parent.GetComponent<Junction>().Neighbours[0];
			// For a crossing named Crossing4 this gives 4, and the expected route is Crossing1,
			// Crossing2, Crossing3, Crossing4 and then the ghost.
			int last = int.Parse(crossing.name.Substring("Crossing".Length));
			string[] route = Enumerable.Range(1, last).Select(i => "Crossing" + i).Concat(new[] { ghost.name }).ToArray();
			Assert.Equal(route, GameManager.CityPathfinding.Currentpath.Select(t => t.name).ToArray());

			// Arriving at the ghost starts the battle, and the drive has used fuel on the way.
			WaitFor(game, () => GameManager.ContainsState(GameManager.GameState.Battle));
			Assert.True(car.CurrentFuel < car.Stats.FuelCapacity);
			Assert.Equal(ghost, GameManager.CurrentTeamPositionOnMap);
			Assert.Equal(SceneManager.Scene.Battle, GameManager.SceneManager.CurrentScene);
			Assert.Equal(37, GameManager.Level.LevelID);
			Vector2i entry = GameManager.Level.Spawn1;
			// The first hunter's tile position is named "x,y" and must equal the level's first
			// spawn point.
			Assert.Equal(entry.X + "," + entry.Y, GameManager.BattleManager.Hunters[0].Position.Name);
			Assert.True(GameManager.GuiReference.BattleGui.Main.activeSelf);
		}

		[Fact]
		public void TheStopSignStopsTheCarAtTheNextJunction()
		{
			var game = Game.NewGame();
			// The stop sign is clicked five frames after setting off for the gas station. The 300
			// frames that follow let the car reach Crossing1 and halt there, without driving on
			// and without opening the store.
			game.Run("click London/Streets/GasStation", "frames 5", "click GUI/StopSign", "frames 300");
			Assert.False(GameManager.ContainsState(GameManager.GameState.Driving));
			Assert.False(GameManager.GuiReference.StopSign.activeSelf);
			Assert.Equal(Street("Crossing1"), GameManager.CurrentTeamPositionOnMap);
			Assert.False(GameManager.GuiReference.Stores.GasStation.Main.activeSelf);
		}

		[Fact]
		public void TheHospitalHealsSanityAndCursesButNotTheItemsEffects()
		{
			var game = Game.NewGame();
			HunterProfile leader = GameManager.GetHunterInCar()[0].Profile;
			int strength = leader.CurrentStrength;
			// Ten sanity points lost and one curse gained set the treatment price below to one
			// debuff removal plus ten sanity points.
			leader.CurrentSanity -= 10;
			leader.GainDebuff(new Curse(9, "", 0));
			var armour = new DamageReductionEffect(2, "", 1);
			// An effect equipped like an item's effect, which the hospital must leave on the
			// hunter.
			armour.OnEquip(leader.Hunter);

			game.Run("click London/Streets/Hospital");
			WaitFor(game, () => GameManager.GuiReference.Hospital.Main.activeSelf);
			// The price is PriceRemoveDebuff + 10 × PriceRestoreSanityPoint; if the setting were
			// 100 and 5 it would be 100 + 50 = 150.
			int price = GameManager.Settings.GetInteger("PriceRemoveDebuff") + 10 * GameManager.Settings.GetInteger("PriceRestoreSanityPoint");
			Assert.Equal(price, GameManager.GuiReference.Hospital.Price);
			Assert.Equal(GameManager.Finances.GetMoneyText(price), GameManager.GuiReference.Hospital.Button.text);
			int balance = GameManager.Finances.Balance;

			game.Run("click GUI/Hospital/Button", "frames 2");
			Assert.Equal(balance - price, GameManager.Finances.Balance);
			Assert.Equal(leader.Sanity.Max, leader.CurrentSanity);
			Assert.Equal(0, leader.GetDebuffCount());
			// Strength is back at the value read before the curse and the armour were applied.
			Assert.Equal(strength, leader.CurrentStrength);
			Assert.Contains(armour, leader.Effects);
			Assert.False(GameManager.GuiReference.Hospital.Main.activeSelf);
			// Paying closes the hospital and clears BlockOtherMenues, so the other menus work
			// again.
			Assert.False(GameManager.ContainsState(GameManager.GameState.BlockOtherMenues));
		}

		[Fact]
		public void TheGasStationFillsTheTankForItsPrice()
		{
			var game = Game.NewGame();
			game.Run("click London/Streets/GasStation");
			WaitFor(game, () => GameManager.GuiReference.Stores.GasStation.Main.activeSelf);
			Car car = GameManager.CurrentCar;
			// The drive to the station used fuel, so filling has a positive price.
			Assert.True(car.CurrentFuel < car.Stats.FuelCapacity);
			int price = GameManager.Finances.FillPrice, balance = GameManager.Finances.Balance;
			Assert.True(price > 0);
			// The button's text ends with the price's digits.
			Assert.EndsWith(price.ToString(), GameManager.GuiReference.Stores.GasStation.FillButton.text);

			game.Run("click GUI/Stores/GasStation/FillButton", "frames 2");
			Assert.Equal(balance - price, GameManager.Finances.Balance);
			// After paying the price the tank is at its capacity, to within one decimal place.
			Assert.Equal(car.Stats.FuelCapacity, car.CurrentFuel, 1);
			Assert.False(GameManager.GuiReference.Stores.GasStation.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.StoreOpened));
		}

		// Without the money the tank stays as it is and the team stays ill.
		[Fact]
		public void WithoutTheMoneyNeitherTankNorTeamIsFilled()
		{
			var game = Game.NewGame();
			HunterProfile leader = GameManager.GetHunterInCar()[0].Profile;
			leader.CurrentSanity -= 10;
			game.Run("click London/Streets/GasStation");
			WaitFor(game, () => GameManager.GuiReference.Stores.GasStation.Main.activeSelf);
			float fuel = GameManager.CurrentCar.CurrentFuel;
			// A balance of 5 is set after the store opens, so the price shown is the one for the
			// current fuel but the balance cannot pay it.
			GameManager.Finances.Balance = 5;

			// The fill is refused: fuel and money stay the same and the store stays open.
			game.Run("click GUI/Stores/GasStation/FillButton");
			Assert.Equal(fuel, GameManager.CurrentCar.CurrentFuel);
			Assert.Equal(5, GameManager.Finances.Balance);
			Assert.True(GameManager.GuiReference.Stores.GasStation.Main.activeSelf);

			game.Run("click GUI/Stores/GasStation/Close", "frames 2", "click London/Streets/Hospital");
			WaitFor(game, () => GameManager.GuiReference.Hospital.Main.activeSelf);
			// The treatment is refused as well, and sanity stays ten below its maximum. Unlike the
			// gas station, the hospital window closes.
			game.Run("click GUI/Hospital/Button");
			Assert.Equal(5, GameManager.Finances.Balance);
			Assert.Equal(leader.Sanity.Max - 10, leader.CurrentSanity);
			Assert.False(GameManager.GuiReference.Hospital.Main.activeSelf);
		}

		// An empty tank on the way: the car is towed to the gas station and filled, and a call tells the costs.
		[Fact]
		public void AnEmptyTankIsTowedToTheGasStation()
		{
			var game = Game.NewGame();
			Car car = GameManager.CurrentCar;
			// 0.1 fuel runs out on the way to the hospital.
			car.CurrentFuel = 0.1f;
			game.Run("click London/Streets/Hospital", "frames 30");
			Assert.Equal(Street("GasStation"), GameManager.CurrentTeamPositionOnMap);
			Assert.Equal(car.Stats.FuelCapacity, car.CurrentFuel, 1);
			// The balance drops by at least TowCosts; an extra charge for the fill would leave it
			// lower, which is why the test uses at most.
			Assert.True(GameManager.Finances.Balance <= GameManager.Settings.GetInteger("StartingMoney") - GameManager.Settings.GetInteger("TowCosts"));
			Assert.False(GameManager.ContainsState(GameManager.GameState.Driving));
			Assert.StartsWith(GameManager.Localization.GetString("TowedCar"), GameManager.GuiReference.MainGui.PhoneCall.Text.text);

			// Alpha1 closes the towing message, and the drive to the hospital is not resumed.
			game.Run("key Alpha1", "frames 2");
			Assert.False(GameManager.GuiReference.MainGui.PhoneCall.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.PhoneCall));
			Assert.False(GameManager.GuiReference.Hospital.Main.activeSelf);
		}

		// A drive to a place that no street leads to finds no way along the streets CityPathfinding built, and the
		// car stays
		[Fact]
		public void TheCarFindsNoWayToAPlaceNoStreetLeadsTo()
		{
			var game = Game.NewGame();
			GameObject start = GameManager.CurrentTeamPositionOnMap, hospital = Street("Hospital");
			// With no neighbours, no street leads to or from the hospital.
			hospital.GetComponent<Junction>().Neighbours = new Junction[0];
			// The pathfinding graph is built again so that the changed neighbour list takes
			// effect.
			GameManager.CityPathfinding.Build();
			game.Run("click London/Streets/Hospital", "frames 30");
			// The target is still recorded, but the car does not drive and stays where it started.
			Assert.Equal(hospital, GameManager.CityPathfinding.Target);
			Assert.False(GameManager.ContainsState(GameManager.GameState.Driving));
			Assert.Equal(start, GameManager.CurrentTeamPositionOnMap);
		}

		// Each hour turns Big Ben's hands, round the twelve hours
		[Fact]
		public void BigBenShowsTheHour()
		{
			var game = Game.NewGame();
			WaitFor(game, () => GameManager.GameTimeSimulator.DateTime.Hour == 9);
			// Both samples fit sprite number = hour mod 12 + 1: hour 9 shows 10, and hour 12 shows
			// 12 mod 12 + 1 = 1.
			Assert.Equal("BigBen-Clock-10", GameManager.GuiReference.BigBen.spriteName);
			WaitFor(game, () => GameManager.GameTimeSimulator.DateTime.Hour == 12);
			Assert.Equal("BigBen-Clock-1", GameManager.GuiReference.BigBen.spriteName);
		}
	}
}
