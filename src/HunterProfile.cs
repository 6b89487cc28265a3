/*
 * Keeps one hunter's attributes, combat flags, action and movement points, inventory and active
 * effects, and applies the rules that change them. Each attribute is a LimitedInt holding a
 * ceiling (Max) and a current Value. The Constitution, Intelligence and Moral setters recompute
 * Sanity's ceiling through CalculateMaxSanity, because those three ceilings feed it. GainEP adds
 * type-weighted experience; once it passes an attribute's ceiling, that attribute grows by one and
 * a learned point is added, and the LearnedPoints setter turns enough points into a level.
 * TakeDamage lowers sanity and then leads to die, a tutorial prompt, or MoralTest and Panic, while
 * the item queries read inventory slots 1 and 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;
using Random = UnityEngine.Random;

public class HunterProfile {
	public delegate void HunterProfileValueChanged( LimitedInt value );
	public delegate void IntValueChanged( int value );

	/// <summary>
	/// Starting ceiling given to every LimitedInt in the constructor; SetAttributes,
	/// RandomizeAttributes and the level-up paths later overwrite or raise Max, so it is not an
	/// upper bound afterwards.
	/// </summary>
	public const int MaxProfileValue = 120;

	/// <summary>
	/// Leader starts at 1, so an unset Type (0) matches no member: LevelUp and RandomizeAttributes
	/// throw for it, and GainEP finds no Lookup weight and throws on the empty list.
	/// </summary>
	public enum ProfileType {
		Leader = 1,
		Bruiser,
		Shooter,
		Scientist
	}

	/// <summary>
	/// Sanity has no Lookup weight and no case in GainValue or GainEP; those methods throw for it,
	/// while GetCurrentValue and GetMaximumValue accept it.
	/// </summary>
	public enum ProfileValue {
		Strength,
		Constitution,
		Intelligence,
		Aim,
		Moral,
		Sanity
	}

	#region    #### EVENTS ####

	public NotifyEvent OnLevelUp = () => {
	};

	public IntValueChanged OnAPChanged = a => {
	};

	#endregion

	/****************************************************************************************/

	#region    #### LOOKUP ####

	private readonly Dictionary<Garvetra.Helper.Tuple<ProfileType, ProfileValue>, float> Lookup =
		new Dictionary<Garvetra.Helper.Tuple<ProfileType, ProfileValue>, float>();

	#endregion

	/****************************************************************************************/

	#region    #### PRIVATE VARS ####

	private readonly List<float> _moralTestRandomValues = new List<float>() { 1.5f, 1.75f, 2f, 2.25f, 2.5f, 2.75f, 3f, };

	/// <summary>
	/// used to identify clones
	/// </summary>
	public int hunterIndex;

	/// <summary>
	/// Set on the first TakeDamage call, so the random shoutout is only rolled for a hunter's first
	/// hit.
	/// </summary>
	public bool HasBeenHit;

	private int _learnedPoints;
	private int _portraitIndex;

	public bool isDead = false;
	public bool isPanicking = false;
	public bool forcedMovement = false;
	public bool guard = false;
	/// <summary>
	/// Damage after the reductions from Effects, as passed on to sanity.
	/// </summary>
	public int lastDamageTaken;
	public int Stunned;
	public bool usedScanner = false;

	#endregion

	/****************************************************************************************/

	public HunterProfileValueChanged OnStrengthChanged;
	public HunterProfileValueChanged OnConstitutionChanged;
	public HunterProfileValueChanged OnIntelligenceChanged;
	public HunterProfileValueChanged OnAimChanged;
	public HunterProfileValueChanged OnMoralChanged;
	public HunterProfileValueChanged OnSanityChanged;
	public NotifyEvent OnPortraitChanged;

	public readonly LimitedInt Strength;
	public readonly LimitedInt Constitution;
	public readonly LimitedInt Intelligence;
	public readonly LimitedInt Aim;
	public readonly LimitedInt Moral;
	public readonly LimitedInt Sanity;

	/// <summary>
	/// Weighted experience gathered per attribute; GainEP compares it with the attribute's ceiling
	/// and keeps the surplus after a raise.
	/// </summary>
	public float StrengthEP = 0;
	public float ConstitutionEP = 0;
	public float IntelligenceEP = 0;
	public float AimEP = 0;
	public float MoralEP = 0;

	public Gender Gender;

	public bool
		NightVision;

	/// <summary>
	/// Reference point for the shoutout in TakeDamage, which measures sanity lost as
	/// beginningSanity minus CurrentSanity.
	/// </summary>
	public int beginningSanity = 0;
	public List<BaseEffect> Effects;
	public Hunter Hunter;

	//Stats:
	public int LevelUps;

	//player's upgrades
	public int StrengthUps;
	public int ConstitutionUps;
	public int IntelligenceUps;
	public int AimUps;
	public int MoralUps;
	public int SanityUps;

	public int Level;

	public Inventory Inventory;

	/// <summary>
	/// Learned points count toward levels; GainEP adds one per attribute raise through this setter,
	/// so level-ups happen inside GainEP.
	/// </summary>
	public int LearnedPoints {
		get { return _learnedPoints; }
		set {
			/* Hotfix: Runs until the level requirements have been met */
			_learnedPoints = value;
			// A while loop lets one assignment cross several thresholds: with 5 required, setting
			// 11 gives two level-ups and leaves 1.
			while (_learnedPoints >= GameManager.Settings.GetInteger( "LevelUpPointsRequired" )) {
				_learnedPoints -= GameManager.Settings.GetInteger( "LevelUpPointsRequired" );

				LevelUps++;

				Level++;

				if (Level >= 5) {
					GameManager.AchievementController.AchievementHunterLevel();
				}

				// Each level from learned points adds one to all five attribute ceilings and
				// values, then refills sanity to the recomputed ceiling.
				LevelUpAttributes( 1, 1, 1, 1, 1 );
				Sanity.Max = CalculateMaxSanity();
				CurrentSanity = Sanity.Max;

				// The log line uses the last space-separated word of the current battle hunter's
				// name.
				GameManager.BattleLog.Add(
					GameManager.BattleManager.CurrentHunter.Profile.Name.Split( ' ' )[ GameManager.BattleManager.CurrentHunter.Profile.Name.Split( ' ' ).Count() - 1 ] + GameManager.Localization.GetString( "BattlelogLevelGained" ),
					Color.green );
				var text = "l:SCTLevelUp".FormatEx( GameManager.DefaultResources );
				GameManager.ScrollingCombatText.HUDTextTransformed( text, Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
			}
		}
	}


	/// <summary>
	/// Setting the index also loads Name from the HunterPortraits table; rows[0] is read without a
	/// count check, so the ID must exist there.
	/// </summary>
	public int PortraitIndex {
		get { return _portraitIndex; }
		set {
			_portraitIndex = value;
			var result = GameManager.GameDb.QueryGeneric( "SELECT Name FROM HunterPortraits WHERE PortraitID = ?", value );
			Name = result.rows[ 0 ].Get<string>( "Name" );
			OnPortraitChanged();
		}
	}

	/// <summary>
	/// Action points: RefreshAP sets two, ConsumeAP takes one, Panic leaves one.
	/// </summary>
	public int CurrentAPs;
	public int CurrentMPs;

	public string Name{ get; set; }

	public ProfileType Type;

	public int MovementBonus = 0;

	/// <summary>
	/// CreateLookup runs here once; calling it again would throw on duplicate dictionary keys.
	/// </summary>
	public HunterProfile( Hunter hunter ) {
		Hunter = hunter;
		Effects = new List<BaseEffect>();
		CreateLookup();
		// All six attributes start at ceiling 120 and value 0 until SetAttributes or
		// RandomizeAttributes fills them.
		Strength = new LimitedInt( 0, MaxProfileValue, 0 );
		Constitution = new LimitedInt( 0, MaxProfileValue, 0 );
		Intelligence = new LimitedInt( 0, MaxProfileValue, 0 );
		Aim = new LimitedInt( 0, MaxProfileValue, 0 );
		Moral = new LimitedInt( 0, MaxProfileValue, 0 );
		Sanity = new LimitedInt( 0, MaxProfileValue, 0 );

		Inventory = new Inventory( Inventory.InventoryType.Hunter ) { Slots = 9, hunter = hunter };
		Level = 1;
		// Any inventory change refreshes the hunter's icons, and during battle also the hunting
		// bar and idle stance.
		Inventory.OnChanged += OnInventoryUpdate;
	}

	/// <summary>
	/// Negative results are raised to 0 before storing, and the change event is invoked on every
	/// set.
	/// </summary>
	public int CurrentStrength {
		get { return Strength.Value; }
		set {
			Strength.Value = Mathf.Max( 0, value );
			OnStrengthChanged( Strength );
		}
	}

	/// <summary>
	/// Constitution is part of the sanity formula, so the ceiling is recomputed and current sanity
	/// is lowered if it now exceeds it.
	/// </summary>
	public int CurrentConstitution {
		get { return Constitution.Value; }
		set {
			Constitution.Value = Mathf.Max( 0, value );
			OnConstitutionChanged( Constitution );

			Sanity.Max = CalculateMaxSanity();
			SanityCheck();
		}
	}

	public int CurrentIntelligence {
		get { return Intelligence.Value; }
		set {
			Intelligence.Value = Mathf.Max( 0, value );
			OnIntelligenceChanged( Intelligence );

			Sanity.Max = CalculateMaxSanity();
			SanityCheck();
		}
	}

	public int CurrentAim {
		get { return Aim.Value; }
		set {
			Aim.Value = Mathf.Max( 0, value );
			OnAimChanged( Aim );
		}
	}

	public int CurrentMoral {
		get { return Moral.Value; }
		set {
			Moral.Value = Mathf.Max( 0, value );
			OnMoralChanged( Moral );

			Sanity.Max = CalculateMaxSanity();
			SanityCheck();
		}
	}

	public int CurrentSanity {
		get { return Sanity.Value; }
		set {
			Sanity.Value = Mathf.Max( 0, value );
			OnSanityChanged( Sanity );
		}
	}

	/// <summary>
	/// Integer mean of current strength and constitution: 40 and 31 give 71 / 2 = 35.
	/// </summary>
	public int WeightCapacity {
		get { return (CurrentStrength + CurrentConstitution) / 2; }
	}

	public int WeaponHitchance {
		get {
			return 0;
		}
	}

	/// <summary>
	/// Uses current constitution, kept between 4 and 6: 30 gives ceil(3.5) = 4, 60 gives 6, 70
	/// gives ceil(6.83) = 7, which is capped to 6.
	/// </summary>
	public int WalkingDistance {
		get {
			var distance = (int) System.Math.Ceiling( CurrentConstitution / 12f + 1 ) + MovementBonus;
			if (distance > 6) {
				distance = 6;
			} else if (distance < 4) {
				distance = 4;
			}
			return distance;
		}
	}

	/// <summary>
	/// Half the sum of the five attribute ceilings, rounded down: 40+40+30+30+50 = 190 gives 95.
	/// </summary>
	public int Salary {
		get { return Mathf.FloorToInt( (Strength.Max + Constitution.Max + Aim.Max + Intelligence.Max + Moral.Max) / 2f ); }
	}

	/// <summary>
	/// Salary scaled by RestDaysInWeek out of seven and rounded: 95 with 3 gives 95 × 3/7 ≈ 40.7,
	/// so 41.
	/// </summary>
	public int HireCosts {
		get { return Mathf.RoundToInt( Salary * (1f / 7 * GameManager.Finances.RestDaysInWeek) ); }
	}

	/// <summary>
	/// Only lowers sanity; it never raises it toward the ceiling.
	/// </summary>
	public void SanityCheck() {
		if (Sanity.Max < CurrentSanity) {
			CurrentSanity = Sanity.Max;
		}
	}

	public void OnInventoryUpdate( Inventory inventory ) {
		// Profile identity is compared, so only the hunter whose turn it is refreshes the battle
		// bar and stance; hunterIndex picks its entry in BattleManager.Hunters.
		if (GameManager.ContainsState( GameManager.GameState.Battle ) && GameManager.BattleManager.CurrentHunter.Profile.Equals( this )) {
			GameManager.BattleManager.checkHuntingBarState();
			GameManager.BattleManager.Hunters[ hunterIndex ].hunter.SetCorrectIdleAnimation( Selnotor.Ghostcontrol.GameMechanics.Hunter.BattleStance.Idle );
		}

		Hunter.UpdateIcons();
	}

	/// <summary>
	/// Fills the per-type EP multipliers that GainEP applies; each type has exactly one weight for
	/// each of the five attributes besides Sanity.
	/// </summary>
	public void CreateLookup() {
		SC( ProfileType.Leader, ProfileValue.Strength, 0.9f );
		SC( ProfileType.Leader, ProfileValue.Constitution, 1f );
		SC( ProfileType.Leader, ProfileValue.Intelligence, 1f );
		SC( ProfileType.Leader, ProfileValue.Aim, 1f );
		SC( ProfileType.Leader, ProfileValue.Moral, 1.1f );
		SC( ProfileType.Bruiser, ProfileValue.Strength, 1.2f );
		SC( ProfileType.Bruiser, ProfileValue.Constitution, 1.2f );
		SC( ProfileType.Bruiser, ProfileValue.Intelligence, 0.8f );
		SC( ProfileType.Bruiser, ProfileValue.Aim, 0.9f );
		SC( ProfileType.Bruiser, ProfileValue.Moral, 0.9f );
		SC( ProfileType.Shooter, ProfileValue.Strength, 0.9f );
		SC( ProfileType.Shooter, ProfileValue.Constitution, 1f );
		SC( ProfileType.Shooter, ProfileValue.Intelligence, 1f );
		SC( ProfileType.Shooter, ProfileValue.Aim, 1.2f );
		SC( ProfileType.Shooter, ProfileValue.Moral, 0.9f );
		SC( ProfileType.Scientist, ProfileValue.Strength, 0.8f );
		SC( ProfileType.Scientist, ProfileValue.Constitution, 0.9f );
		SC( ProfileType.Scientist, ProfileValue.Intelligence, 1.3f );
		SC( ProfileType.Scientist, ProfileValue.Aim, 1f );
		SC( ProfileType.Scientist, ProfileValue.Moral, 1f );
	}

	private void SC( ProfileType a, ProfileValue b, float c ) {
		Lookup.Add( new Garvetra.Helper.Tuple<ProfileType, ProfileValue>( a, b ), c );
	}

	/// <summary>
	/// (Constitution.Max + 2 × Moral.Max + Intelligence.Max / 2) × (0.2 + 0.02 × phase), truncated;
	/// the halving is integer division. Con 40, Moral 50, Int 45 at phase 5: (40+100+22) × 0.3 =
	/// 48.6, so 48.
	/// </summary>
	public int CalculateMaxSanity() {
		var level = (int) GameManager.Phase;
		var raw = (Constitution.Max + Moral.Max * 2 + Intelligence.Max / 2) * (0.2 + level * 0.02);

		return (int) raw;
	}

	/// <summary>
	/// Goes through the Current* setters, so results clamp at 0 and events and sanity recalculation
	/// run.
	/// </summary>
	public void GainValue( ProfileValue profileValue, int value ) {
		switch (profileValue) {
			case ProfileValue.Strength:
				CurrentStrength += value;
				break;
			case ProfileValue.Constitution:
				CurrentConstitution += value;
				break;
			case ProfileValue.Intelligence:
				CurrentIntelligence += value;
				break;
			case ProfileValue.Aim:
				CurrentAim += value;
				break;
			case ProfileValue.Moral:
				CurrentMoral += value;
				break;
			default:
				throw new ArgumentOutOfRangeException( "profileValue" );
		}
	}

	/// <summary>
	/// The first call adds about minus 1.07 billion, which the setter clamps to 0; the second then
	/// adds the target, so the result equals value for value ≥ 0.
	/// </summary>
	public void SetValue( ProfileValue profileValue, int value ) {
		GainValue( profileValue, -Int32.MaxValue / 2 );
		GainValue( profileValue, value );
	}

	/// <summary>
	/// Adds per-type amounts to both ceiling and value of each attribute, then increments Level and
	/// fires OnLevelUp; it does not touch LearnedPoints or LevelUps.
	/// </summary>
	public void LevelUp() {
		switch (Type) {
			case ProfileType.Leader:
				LevelUpAttributes( 3, 3, 3, 3, 3 );
				break;
			case ProfileType.Bruiser:
				LevelUpAttributes( 4, 4, 1, 3, 3 );
				break;
			case ProfileType.Shooter:
				LevelUpAttributes( 3, 3, 3, 4, 2 );
				break;
			case ProfileType.Scientist:
				LevelUpAttributes( 2, 3, 4, 2, 4 );
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		Level++;

		OnLevelUp();
	}

	/// <summary>
	/// Writes ceilings and values directly, skipping the setters, so each change event fires once
	/// at the end; sanity is recomputed and filled to its new ceiling.
	/// </summary>
	public void SetAttributes( int strength = 0, int constitution = 0, int intelligence = 0, int aim = 0, int moral = 0 ) {
		Strength.Max = strength;
		Strength.Value = strength;
		Constitution.Max = constitution;
		Constitution.Value = constitution;
		Intelligence.Max = intelligence;
		Intelligence.Value = intelligence;
		Aim.Max = aim;
		Aim.Value = aim;
		Moral.Max = moral;
		Moral.Value = moral;

		Sanity.Max = CalculateMaxSanity();
		Sanity.Value = Sanity.Max;
		SanityCheck();

		OnSanityChanged( Sanity );
		OnStrengthChanged( Strength );
		OnConstitutionChanged( Constitution );
		OnIntelligenceChanged( Intelligence );
		OnAimChanged( Aim );
		OnMoralChanged( Moral );
	}

	/// <summary>
	/// Ceiling and current value rise by the same amount, so any existing gap between them stays.
	/// </summary>
	public void LevelUpAttributes( int _strength = 0, int _constitution = 0, int _intelligence = 0, int _aim = 0, int _moral = 0 ) {
		Strength.Max += _strength;
		CurrentStrength += _strength;

		Constitution.Max += _constitution;
		CurrentConstitution += _constitution;

		Intelligence.Max += _intelligence;
		CurrentIntelligence += _intelligence;

		Aim.Max += _aim;
		CurrentAim += _aim;

		Moral.Max += _moral;
		CurrentMoral += _moral;

		//increase current sanity to difference of the old and new max sanity

		var oldMaxSan = Sanity.Max;
		var difference = CalculateMaxSanity() - oldMaxSan;
		CurrentSanity += difference;

		Sanity.Max = CalculateMaxSanity();
		SanityCheck();

		// Events fire only for attributes that actually received a nonzero change.
		if (difference != 0) {
			OnSanityChanged( Sanity );
		}

		if (_strength != 0) {
			OnStrengthChanged( Strength );
		}

		if (_constitution != 0) {
			OnConstitutionChanged( Constitution );
		}

		if (_intelligence != 0) {
			OnIntelligenceChanged( Intelligence );
		}

		if (_aim != 0) {
			OnAimChanged( Aim );
		}

		if (_moral != 0) {
			OnMoralChanged( Moral );
		}
	}

	public void RefreshAP() {
		CurrentAPs = 2;
		OnAPChanged( CurrentAPs );
	}

	public bool CanConsumeAP() {
		return CurrentAPs > 0;
	}

	public bool HasRemainingMPs() {
		return CurrentMPs > 0;
	}

	/// <summary>
	/// Does not check CanConsumeAP itself, so the count can drop below zero.
	/// </summary>
	public void ConsumeAP() {
		CurrentAPs--;
		OnAPChanged( CurrentAPs );
	}

	/// <summary>
	/// Returns true when the hit ends the hunter's normal turn: death, a tutorial prompt, or panic;
	/// false otherwise.
	/// </summary>
	public bool TakeDamage( int damageValue, Hunter hunter, bool panicTest = true ) {
		// Constitution EP is granted for every hit, before reductions, and not at all on tutorial
		// levels because GainEP returns early there.
		Hunter.Profile.GainEP( ProfileValue.Constitution, GameManager.BattleManager.GainEP_Constitution_DamageTaken );

		// Each effect whose ID is 2 lowers the damage by its ParamI.
		foreach (var current in Effects) {
			var objectFromEnum = current.ID;
			if (objectFromEnum != 2) {
			} else {
				damageValue -= current.ParamI;
			}
		}

		lastDamageTaken = damageValue;
		GameManager.ScrollingCombatText.HUDTextTransformed( $"{"-" + damageValue}", Hunter.Gameobject.transform.position, Color.red, "hunter" );

		if (!HasBeenHit) {
			// Random.Range excludes 101, so the roll passes for 0–10, 11 of 101 values; a passing
			// roll also blocks further shoutouts from any hunter for three seconds.
			if ((Time.time > GameManager.BattleManager.shoutoutLimiter) && Random.Range( 0, 101 ) <= 10) {
				GameManager.BattleManager.shoutoutLimiter = Time.time + 3.0f;
				// Measured before this hit's damage: beginningSanity 50, current 20, formula
				// ceiling 50 gives 60%, which picks Hit_Sanity_below70.
				float damageBeforeHit = beginningSanity - CurrentSanity;
				float possitionInPercent = damageBeforeHit / CalculateMaxSanity() * 100f;
				if (possitionInPercent > 70f) {
					hunter.hunter.Shoutout( Gender, ShoutoutType.Low_Sanity );
				} else if (possitionInPercent > 30f) {
					hunter.hunter.Shoutout( Gender, ShoutoutType.Hit_Sanity_below70 );
				} else {
					hunter.hunter.Shoutout( Gender, ShoutoutType.Hit_Sanity_above70 );
				}
			}

			HasBeenHit = true;
		}

		CurrentSanity -= damageValue;

		// Death is tested first, so a killing hit never reaches the tutorial or morale branches.
		if (CurrentSanity <= 0) {
			die( hunter );
			return true;
		} else if (!isPanicking && !isDead && !GameManager.BattleManager.tutorialLevel && !GameManager.Statistics.TutorialPanic) {
			GameManager.BattleManager.tutorials.tutorialID = 2;
			GameManager.BattleManager.tutorials.tutorial2.SetTutorial( 1, 1 );
			return true;
		} else if (!isPanicking && !isDead && !GameManager.BattleManager.tutorialLevel && !GameManager.Statistics.TutorialFlee && CurrentSanity <= Sanity.Max / 3) {
			GameManager.BattleManager.tutorials.tutorialID = 2;
			GameManager.BattleManager.tutorials.tutorial2.SetTutorial( 1, 2 );
			return true;
		} else if (panicTest && !MoralTest( damageValue )) {
			var text = string.Empty;
			text = "l:SCTPanik".FormatEx( GameManager.DefaultResources );
			GameManager.ScrollingCombatText.HUDTextTransformed( $"{text}", Hunter.Gameobject.transform.position, Color.red, "hunter" );
			Panic();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Slot 1 is checked before slot 2; a weapon counts only when its cooldown has run out. On
	/// level 37 it returns true regardless of slots.
	/// </summary>
	public bool wieldsWeapon() {
		if (Hunter.Profile.Inventory.Contents.ContainsKey( 1 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 1 ];
			if (ourItem is Weapon) {
				Weapon ourWeapon = (Weapon) ourItem;
				if (ourWeapon.remainingCooldown <= 0) {
					return true;
				}
			}
		}

		if (Hunter.Profile.Inventory.Contents.ContainsKey( 2 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 2 ];
			if (ourItem is Weapon) {
				Weapon ourWeapon = (Weapon) ourItem;
				if (ourWeapon.remainingCooldown <= 0) {
					return true;
				}
			}
		}

		if (GameManager.Level.LevelID == 37) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// True when slot 1 or slot 2 holds any Sensor.
	/// </summary>
	public bool wieldsScanner() {
		if (Hunter.Profile.Inventory.Contents.ContainsKey( 1 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 1 ];
			if (ourItem is Sensor) {
				return true;
			}
		}

		if (Hunter.Profile.Inventory.Contents.ContainsKey( 2 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 2 ];
			if (ourItem is Sensor) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A trap counts only while it holds fewer ghosts than its capacity; level 37 returns true
	/// regardless of slots.
	/// </summary>
	public bool wieldsTrap() {
		if (Hunter.Profile.Inventory.Contents.ContainsKey( 1 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 1 ];
			if (ourItem is Trap) {
				Trap ourTrap = ourItem as Trap;
				if (ourTrap.CurrentAmountGhostsInside < ourTrap.Capacity) {
					return true;
				}
			}
		}

		if (Hunter.Profile.Inventory.Contents.ContainsKey( 2 )) {
			var ourItem = Hunter.Profile.Inventory.Contents[ 2 ];
			if (ourItem is Trap) {
				Trap ourTrap = ourItem as Trap;
				if (ourTrap.CurrentAmountGhostsInside < ourTrap.Capacity) {
					return true;
				}
			}
		}

		if (GameManager.Level.LevelID == 37) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Prefers slot 1, and looks at slot 2 only when slot 1 holds no sensor; the returned sensor is
	/// the inventory's own object.
	/// </summary>
	public Sensor getMainSensor() {
		BasicItem returnItem = new Sensor();
		bool valid = false;

		if (Inventory.Contents.ContainsKey( 1 )) {
			returnItem = Hunter.Profile.Inventory.Contents[ 1 ];
			valid = returnItem is Sensor;
		}

		if (!valid) {
			if (Inventory.Contents.ContainsKey( 2 )) {
				returnItem = Inventory.Contents[ 2 ];
				valid = returnItem is Sensor;
			}
		}

		// With no sensor the Waiting state is cleared and an empty Sensor is returned, so callers
		// never receive null.
		if (!valid) {
			GameManager.RemoveState( GameManager.GameState.Waiting );
			return new Sensor();
		}

		var ourSensor = new Sensor();
		ourSensor = returnItem as Sensor;

		return ourSensor;
	}

	/// <summary>
	/// Slot 1 wins unless it holds no trap or a full one; full means CurrentAmountGhostsInside has
	/// reached Capacity.
	/// </summary>
	public Trap getMainTrap() {
		BasicItem returnItem = new Trap();
		var valid = false;

		if (Inventory.Contents.ContainsKey( 1 )) {
			returnItem = Hunter.Profile.Inventory.Contents[ 1 ];
			valid = returnItem is Trap;

			//prüfen ob die falle voll ist
			if (valid) {
				var ourTrap = returnItem as Trap;
				if (ourTrap.CurrentAmountGhostsInside >= ourTrap.Capacity) {
					valid = false;
				}
			}
		}


		if (!valid) {
			if (Inventory.Contents.ContainsKey( 2 )) {
				returnItem = Inventory.Contents[ 2 ];
				valid = returnItem is Trap;
				if (valid) {
					var ourTrap = returnItem as Trap;
					if (ourTrap.CurrentAmountGhostsInside >= ourTrap.Capacity) {
						valid = false;
					}
				}
			}
		}

		// On level 37 the first item in GameManager.Items.Traps with ID 3 is returned as is;
		// elsewhere Waiting is cleared and an empty Trap is returned.
		if (!valid) {
			//SPEZIALFALL hier wird die Falle der Antigeisthunter ausgewählt!
			if (GameManager.Level.LevelID == 37) {
				var Backup = GameManager.Items.Traps.Where( p => p.ID == 3 ).ToList()[ 0 ];
				Trap _oink = Backup;
				return _oink;
			} else {
				GameManager.RemoveState( GameManager.GameState.Waiting );
				return new Trap();
			}
		}

		// The chosen trap is passed to becomeAClone on a new Trap, which is returned.
		var ourTrap2 = new Trap();

		ourTrap2.becomeAClone( returnItem as Trap );

		return ourTrap2;
	}

	/// <summary>
	/// Unlike getMainTrap it does not skip full traps, so with a full trap in slot 1 that one is
	/// removed; Inventory.Changed is called after any removal.
	/// </summary>
	public void removeMainTrapFromInventory() {
		BasicItem returnItem = new Trap();
		if (Inventory.Contents.ContainsKey( 1 )) {
			returnItem = Inventory.Contents[ 1 ];
			if (returnItem is Trap) {
				Inventory.Contents.Remove( 1 );
				Inventory.Changed();
				return;
			}
		}

		if (Inventory.Contents.ContainsKey( 2 )) {
			returnItem = Inventory.Contents[ 2 ];
			if (returnItem is Trap) {
				Inventory.Contents.Remove( 2 );
				Inventory.Changed();
				return;
			}
		}

		Debug.Log( "error ! falle nach spawnen nicht aus dem inventar entfernt, nicht gefunden!" );
	}

	/// <summary>
	/// Reads the trap getMainTrap picks, including its fallbacks; Single throws if that trap lists
	/// more than one Throw ability.
	/// </summary>
	public int getMainTrapThrowDistance() {
		var mainTrap = getMainTrap();


		if (mainTrap.SpecialAbilities.Any(
			currentAbilitiy => currentAbilitiy.Ability == SpecialAbility.Abilities.Throw )) {
			var specialAbility =
				mainTrap.SpecialAbilities.Single(
					currentAbility => currentAbility.Ability == SpecialAbility.Abilities.Throw );
			// Throw values below 1 are raised to 1, and traps without Throw also give 1.
			if (specialAbility.Value < 1) {
				return 1;
			} else {
				return specialAbility.Value;
			}
		}

		return 1;
	}

	/// <summary>
	/// Always passes on boss levels, and above half the sanity ceiling; below half the hunter must
	/// resist a random pressure roll.
	/// </summary>
	public bool MoralTest( int damageValue ) {
		if (GameManager.BattleManager.bossLevel) {
			return true;
		}

		// Integer halving: ceiling 61 means the test starts at sanity 29.
		if (CurrentSanity < Sanity.Max / 2) {
			var sanityDiff = CalculateMaxSanity() - CurrentSanity;
			_moralTestRandomValues.Shuffle();
			// Shuffling puts a random multiplier from 1.5 to 3 at index 0. Ceiling 60, sanity 25,
			// damage 5 and multiplier 2 give (35 + 5) × 2 = 80; with moral 50 the test fails.
			var roll = (sanityDiff + damageValue) * _moralTestRandomValues[ 0 ];

			return !(roll > CurrentMoral);
		}

		return true;
	}

	/// <summary>
	/// Marks the hunter dead, hides its action-point HUD, adds NPCActive and sends it toward the
	/// entrance field, with edges blocked by walls and decoration and no vertex blocked.
	/// </summary>
	public void die( Hunter hunter ) {
		if (Gender == Gender.Male) {
			GameManager.SoundManager.Play2DSound( GameManager.SoundManager.HunterPanic, SoundGroup.Voice );
		} else {
			GameManager.SoundManager.Play2DSound( GameManager.SoundManager.HunterPanicFemale, SoundGroup.Voice );
		}

		isDead = true;
		hunter.hunter._currentNodeIndex = 0;

		hunter.hunter.CurrentAnimation = "Idle";
		hunter.hunter.PlayDirectedAnimation();

		GameManager.AddState( GameManager.GameState.NPCActive );
		hunter.hunter.CurrentAction = Selnotor.Ghostcontrol.GameMechanics.Hunter.BattleAction.Die;

		var filter1 = new FilterEdges<EdgeData, VertexData>( PathFindingFilter.EdgeFilterBlockWallsAndDecoration );
		var filter2 = new FilterVertex<VertexData>( PathFindingFilter.VertexFilterBlockNothing );

		var thisHunterHUD = GameManager.GuiReference.Team.HunterGUIByIndex( hunter.Index );
		thisHunterHUD.AP1.gameObject.SetActive( false );
		thisHunterHUD.AP2.gameObject.SetActive( false );
		thisHunterHUD.AP1Frame.gameObject.SetActive( false );
		thisHunterHUD.AP2Frame.gameObject.SetActive( false );
		// A false return only logs; the hunter stays marked dead either way.
		if (!hunter.hunter.MoveToField( hunter.Position.data.GridPosition, GameManager.BattleManager.entranceField, true, true, edgeFilter: filter1, vertexFilter: filter2 )) {
			Debug.Log( "FEHLER! hunter ist gestorben findet aber keinen weg!" );
		}

		Hunter.hunter.StopWeaponBeams();
	}

	/// <summary>
	/// Stops beams, sets the Panic action, zeroes movement points and leaves one action point, and
	/// hides the AP indicators.
	/// </summary>
	public void Panic() {
		Hunter.hunter.StopWeaponBeams();
		Hunter.hunter.CurrentAction = Selnotor.Ghostcontrol.GameMechanics.Hunter.BattleAction.Panic;
		isPanicking = true;
		CurrentMPs = 0;
		CurrentAPs = 1;
		var thisHunterHUD = GameManager.GuiReference.Team.HunterGUIByIndex( Hunter.Index );
		thisHunterHUD.AP1.gameObject.SetActive( false );
		thisHunterHUD.AP2.gameObject.SetActive( false );
		thisHunterHUD.AP1Frame.gameObject.SetActive( false );
		thisHunterHUD.AP2Frame.gameObject.SetActive( false );

		// During the NPC turn control is not passed, so selection is only advanced on the player's
		// turn.
		if (!GameManager.ContainsState( GameManager.GameState.NPCTurn )) {
			GameManager.BattleManager.SelectNextAvailableHunter();
		}
	}

	/// <summary>
	/// GetFirstEmptySlotID returns -1 when every slot is taken.
	/// </summary>
	public bool hasFreeInventorySlots() {
		var emptySlot = Inventory.GetFirstEmptySlotID();

		if (emptySlot == -1) return false;

		return true;
	}

	/// <summary>
	/// Unlike GainValue this accepts Sanity.
	/// </summary>
	public int GetCurrentValue( ProfileValue profileValue ) {
		switch (profileValue) {
			case ProfileValue.Strength:
				return CurrentStrength;
			case ProfileValue.Constitution:
				return CurrentConstitution;
			case ProfileValue.Intelligence:
				return CurrentIntelligence;
			case ProfileValue.Aim:
				return CurrentAim;
			case ProfileValue.Moral:
				return CurrentMoral;
			case ProfileValue.Sanity:
				return CurrentSanity;
			default:
				throw new ArgumentOutOfRangeException( "profileValue" );
		}
	}

	public int GetMaximumValue( ProfileValue profileValue ) {
		switch (profileValue) {
			case ProfileValue.Strength:
				return Strength.Max;
			case ProfileValue.Constitution:
				return Constitution.Max;
			case ProfileValue.Intelligence:
				return Intelligence.Max;
			case ProfileValue.Aim:
				return Aim.Max;
			case ProfileValue.Moral:
				return Moral.Max;
			case ProfileValue.Sanity:
				return Sanity.Max;
			default:
				throw new ArgumentOutOfRangeException( "profileValue" );
		}
	}

	/// <summary>
	/// EP is scaled by the Lookup weight for this profile's Type; a Bruiser gaining 5 strength EP
	/// gets 6.
	/// </summary>
	public void GainEP( ProfileValue profileValue, float amount ) {
		if (GameManager.BattleManager.tutorialLevel) {
			return;
		}
		amount *= Lookup.Where( e => (e.Key.Item1 == Type && e.Key.Item2 == profileValue) ).ToList()[ 0 ].Value;

		switch (profileValue) {
			case ProfileValue.Strength:
				StrengthEP += amount;
				// At most one raise per call: ceiling 40 and EP 39 plus 6 gives 45, which becomes
				// 5 left over and ceiling 41.
				if (StrengthEP > Strength.Max) {
					StrengthEP -= Strength.Max;

					Strength.Max++;
					Strength.Value++;
					// Going through the setter may trigger level-ups, which raise all attributes
					// again inside this call.
					LearnedPoints = _learnedPoints + 1;
					StrengthUps++;
					GameManager.ScrollingCombatText.HUDTextTransformed( "+1 " + GameManager.Localization.GetString( profileValue.ToString() ), Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
					OnStrengthChanged( Strength );
				}
				break;
			case ProfileValue.Constitution:
				ConstitutionEP += amount;
				if (ConstitutionEP > Constitution.Max) {
					ConstitutionEP -= Constitution.Max;

					Constitution.Max++;
					Constitution.Value++;
					LearnedPoints = _learnedPoints + 1;
					ConstitutionUps++;
					GameManager.ScrollingCombatText.HUDTextTransformed( "+1 " + GameManager.Localization.GetString( profileValue.ToString() ), Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
					OnConstitutionChanged( Constitution );
				}
				break;
			case ProfileValue.Intelligence:
				IntelligenceEP += amount;
				if (IntelligenceEP > Intelligence.Max) {
					IntelligenceEP -= Intelligence.Max;

					Intelligence.Max++;
					Intelligence.Value++;

					IntelligenceUps++;
					LearnedPoints = _learnedPoints + 1;
					GameManager.ScrollingCombatText.HUDTextTransformed( "+1 " + GameManager.Localization.GetString( profileValue.ToString() ), Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
					OnIntelligenceChanged( Intelligence );
				}
				break;
			case ProfileValue.Aim:
				AimEP += amount;
				if (AimEP > Aim.Max) {
					AimEP -= Aim.Max;

					Aim.Max++;
					Aim.Value++;
					AimUps++;
					LearnedPoints = _learnedPoints + 1;
					GameManager.ScrollingCombatText.HUDTextTransformed( "+1 " + GameManager.Localization.GetString( profileValue.ToString() ), Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
					OnAimChanged( Aim );
				}
				break;
			case ProfileValue.Moral:
				MoralEP += amount;
				if (MoralEP > Moral.Max) {
					MoralEP -= Moral.Max;

					Moral.Max++;
					MoralUps++;
					Moral.Value++;
					LearnedPoints = _learnedPoints + 1;
					GameManager.ScrollingCombatText.HUDTextTransformed( "+1 " + GameManager.Localization.GetString( profileValue.ToString() ), Hunter.Gameobject.transform.position, Color.yellow, "hunter" );
					OnMoralChanged( Moral );
				}
				break;
			default:
				throw new ArgumentOutOfRangeException( "profileValue" );
		}
	}

	/// <summary>
	/// Random.Range with integers excludes the upper bound, so 30–51 yields 30 to 50; attributes
	/// are rolled by Type, then LevelUp runs avgLevel times (none for 0 or less).
	/// </summary>
	public void RandomizeAttributes( int avgLevel ) {
		int str;
		int con;
		int inte;
		int aim;
		int mor;

		switch (Type) {
			case ProfileType.Leader:
				str = Random.Range( 30, 51 );
				con = Random.Range( 30, 51 );
				inte = Random.Range( 25, 46 );
				aim = Random.Range( 25, 46 );
				mor = Random.Range( 40, 61 );
				break;
			case ProfileType.Bruiser:
				str = Random.Range( 45, 66 );
				con = Random.Range( 45, 66 );
				inte = Random.Range( 10, 31 );
				aim = Random.Range( 15, 36 );
				mor = Random.Range( 30, 51 );
				break;
			case ProfileType.Shooter:
				str = Random.Range( 20, 41 );
				con = Random.Range( 20, 41 );
				inte = Random.Range( 35, 56 );
				aim = Random.Range( 45, 66 );
				mor = Random.Range( 30, 51 );
				break;
			case ProfileType.Scientist:
				str = Random.Range( 15, 36 );
				con = Random.Range( 20, 41 );
				inte = Random.Range( 45, 66 );
				aim = Random.Range( 35, 56 );
				mor = Random.Range( 35, 56 );
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		Strength.Max = str;
		CurrentStrength = str;
		Constitution.Max = con;
		CurrentConstitution = con;
		Aim.Max = aim;
		CurrentAim = aim;
		Intelligence.Max = inte;
		CurrentIntelligence = inte;
		Moral.Max = mor;
		CurrentMoral = mor;

		for (var i = 1; i <= avgLevel; i++) {
			LevelUp();
		}

		// Sanity is recomputed after all levels and filled, and every change event fires once at
		// the end.
		Sanity.Max = CalculateMaxSanity();
		CurrentSanity = Sanity.Max;

		OnSanityChanged( Sanity );
		OnStrengthChanged( Strength );
		OnConstitutionChanged( Constitution );
		OnIntelligenceChanged( Intelligence );
		OnAimChanged( Aim );
		OnMoralChanged( Moral );
	}

	/// <summary>
	/// Walks backward, calling OnUnequip on each removable debuff before RemoveAll drops them;
	/// other effects stay.
	/// </summary>
	public void RemoveDebuffs() {
		for (var i = Effects.Count - 1; i >= 0; i--) {
			var current = Effects[ i ];
			if (current.RemoveableDebuff)
				current.OnUnequip( Hunter );
		}

		Effects.RemoveAll( e => e.RemoveableDebuff );
	}

	/// <summary>
	/// Any effect of the same runtime type blocks the new one, and a blocked debuff gets no OnEquip
	/// call.
	/// </summary>
	public void GainDebuff( BaseEffect debuff ) {
		// Check if we already have a debuff of the same type to prevent stacking.
		if (Effects.Any( e => e.GetType() == debuff.GetType() )) {
			return;
		}

		Effects.Add( debuff );
		debuff.OnEquip( Hunter );
	}

	/// <summary>
	/// Counts only effects flagged as removable debuffs.
	/// </summary>
	public int GetDebuffCount() {
		return Effects.Count( e => e.RemoveableDebuff );
	}
}
