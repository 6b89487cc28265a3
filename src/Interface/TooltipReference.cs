/*
 * Builds the rich-text tooltips for inventory items, hunters, cars, ghosts, placed traps and
 * finances, and shows the item tooltip for one inventory slot. A TooltipReference component points
 * at a single slot of an Inventory. OnTooltip reads the item in that slot, picks a builder by the
 * item's runtime type and passes the resulting text to UITooltip.ShowText together with a category
 * key. Every builder works the same way: a dictionary maps bracketed placeholders to values, a
 * format string arranges those placeholders into lines, and Strings.FormatEx with
 * GameManager.DefaultResources turns the pair into the final text. The static builders use only
 * their argument and global GameManager state, so they do not need a slot reference.
 */
namespace Selnotor.Ghostcontrol.Interface
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using UnityEngine;
	using Inventory;
	using GameMechanics;
	using Management;
	using Garvetra.Helper;

	/// <summary>
	/// Component that ties a UI element to one inventory slot. The slot is identified by the pair
	/// ReferencedInventory and SlotID, and both must be set before any method runs, since none of
	/// them checks ReferencedInventory for null.
	/// </summary>
	public class TooltipReference : MonoBehaviour
	{
		/// <summary>
		/// Inventory whose Contents dictionary, keyed by slot index, is read by every instance
		/// method.
		/// </summary>
		public Inventory ReferencedInventory;
		/// <summary>
		/// Key into ReferencedInventory.Contents. A slot with no entry in the dictionary is treated
		/// as empty.
		/// </summary>
		public int SlotID;

		/// <summary>
		/// Returns the item in the referenced slot, or null when the dictionary has no entry for
		/// SlotID. The ContainsKey check avoids the KeyNotFoundException that the indexer would
		/// throw for an empty slot.
		/// </summary>
		public BasicItem GetItem()
		{
			if (ReferencedInventory.Contents.ContainsKey(SlotID))
			{
				return ReferencedInventory.Contents[SlotID];
			}

			return null;
		}

		/// <summary>
		/// A slot reports itself as free when it has no entry or when it is the trash bin. The
		/// trash bin therefore counts as free even while it holds an item.
		/// </summary>
		public bool SlotIsFree()
		{
			return !ReferencedInventory.Contents.ContainsKey(SlotID) || IsTrashbin();
		}

		/// <summary>
		/// The trash bin is defined as the last slot of an inventory whose type is Hunter. The last
		/// slot of any other inventory type is an ordinary slot.
		/// </summary>
		public bool IsTrashbin()
		{
			return ReferencedInventory.Type == Inventory.InventoryType.Hunter &&
			       ReferencedInventory.IsLastSlot(SlotID);
		}

		/// <summary>
		/// Receives the show or hide request for this slot's tooltip. Hiding and an empty slot both
		/// pass null text under the key "nothing". Any other case dispatches on the item's runtime
		/// type.
		/// </summary>
		void OnTooltip(bool show)
		{
			if (!show)
			{
				UITooltip.ShowText(null, "nothing");
				return;
			}


			// An empty slot gets the same null tooltip as a hide request, so a stale tooltip does
			// not stay on screen.
			if (!ReferencedInventory.Contents.ContainsKey(SlotID))
			{
				UITooltip.ShowText(null, "nothing");
				return;
			}

			var item = ReferencedInventory.Contents[SlotID];

			// A weapon is checked for a BuiltInTrap ability first. Only weapons with one get the
			// combined weapon and trap layout. That check is also the precondition
			// GetWeaponWithTrapToolTip relies on, because it indexes the first matching ability
			// without testing for one.
			if (item is Weapon)
			{
				if ((item as Weapon).SpecialAbilities.Any(ability => ability.Ability == SpecialAbility.Abilities.BuiltInTrap))
				{
					UITooltip.ShowText(GetWeaponWithTrapToolTip(item as Weapon), "weaponTrap");
				}
				else
				{
					UITooltip.ShowText(GetWeaponToolTip(item as Weapon), "weapon");
				}
				return;
			}

			if (item is Trap)
			{
				UITooltip.ShowText(GetTrapToolTip(item as Trap), "trap");
				return;
			}

			if (item is Sensor)
			{
				UITooltip.ShowText(GetSensorToolTip(item as Sensor), "sensor");
				return;
			}

			if (item is OtherItem)
			{
				// Only the five listed OtherItem types have a tooltip. Any other type throws
				// ArgumentOutOfRangeException here, and GetOtherItemTooltip keeps the same rule.
				// This branch has no return, so control continues on to the HunterItem test.
				switch ((item as OtherItem).Type)
				{
					case OtherItem.ItemType.Suit:
					case OtherItem.ItemType.Glasses:
					case OtherItem.ItemType.Siren:
					case OtherItem.ItemType.SpaceUpgrade:
					case OtherItem.ItemType.Ectomotor:
						UITooltip.ShowText(GetOtherItemTooltip(item as OtherItem), "otheritem");
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			if (item is HunterItem)
			{
				// The hint telling the player to click a portrait to open the inventory appears
				// only when the team management panel is not active in the hierarchy. It is also
				// rate-limited through a shared timestamp on BattleManager. For example, a hint
				// shown at Time.time 100 sets the limiter to 110, so hovering again before 110
				// seconds shows only the tooltip.
				if (GameManager.GuiReference.HQ.TeamManagement.Main.activeInHierarchy == false &&
					Time.time > GameManager.BattleManager.OpenInventoryMessageLimiter)
				{
					// The limiter has to be advanced before the text is shown, so that hovering on
					// every frame does not repeat the message.
					GameManager.BattleManager.OpenInventoryMessageLimiter = Time.time + 10;
					GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("PortraitInventoryClick"), Color.white, .5f);
				}

				UITooltip.ShowText(GetHunterToolTip((item as HunterItem).ReferencedHunter), "hunter");
				return;
			}
		}

		/// <summary>
		/// Instance method, unlike most of the builders. The sensor effects come from the battle
		/// scanner and are joined one per line into a section at the end of the tooltip.
		/// </summary>
		string GetSensorToolTip(Sensor sensor)
		{
			var stats = sensor.GetStatText();
			var constraints = sensor.GetConstraintText();
			var sensoreffects = string.Join("\n", GameManager.BattleManager.Scanner.GetSensorEffect(sensor));

			// Values starting with "s:" or "l:" are passed as they are and left for
			// Strings.FormatEx to interpret together with GameManager.DefaultResources. Plain
			// values such as the name or the weight are inserted literally. [NoColor] maps to
			// "[-]", which ends the colour opened by the preceding highlight placeholder.
			var tags = new Dictionary<string, string>
			{
				{ "[HighlightGreen]", "s:HighlightGreen" },
				{ "[SensorName]", sensor.Name },
				{ "[ItemType]", "l:Sensor" },
				{ "[HighlightBlue]", "s:HighlightBlue" },
				{ "[HighlightGold]", "s:HighlightGold" },
				{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + sensor.SellValue + "\n" : String.Empty},
				{ "[Manufacturer]", "l:Manufacturer" },
				{ "[Type]", "l:Type" },
				{ "[TypeValue]", "l:Sensor" },
				{ "[SensorManufacturer]", sensor.Manufacturer },
				{ "[Weight]", "l:Weight" },

				{ "[SensorEffects]", "l:SensorEffects" },
				{ "[SensorEffectValue]", sensoreffects },

				{ "[SensorWeight]", sensor.Weight.ToString(CultureInfo.InvariantCulture) },
				{ "[Stats]", stats + (stats.Length > 0 ? "\n\n" : String.Empty) },
				{ "[HighlightRed]", "s:HighlightRed" },
				{ "[Constraints]", constraints + (constraints.Length > 0 ? "\n\n" : String.Empty) },
				{ "[HighlightOrange]", "s:HighlightOrange" },
				{ "[QuoteStart]", "l:QuoteStart" },
				{ "[Flavortext]", sensor.FlavorText },
				{ "[QuoteEnd]", "l:QuoteEnd" },
				{ "[NoColor]", "[-]" }
			};

			// [SellValue] and [Stats] carry their own trailing line breaks, and both can be empty.
			// A hidden sell price or a missing stat block therefore removes the whole line instead
			// of leaving a blank one.
			var tooltip = Strings.FormatEx("[HighlightGreen][SensorName][NoColor]\n" +
											"[HighlightGreen][ItemType][NoColor]\n" +
											"[HighlightGold][SellValue][NoColor]" +
											"[HighlightBlue][Type]:[NoColor] [TypeValue]\n" +
											"[HighlightBlue][Manufacturer]:[NoColor] [SensorManufacturer]\n" +
											"[HighlightBlue][Weight]:[NoColor] [SensorWeight]kg\n" +
											"\n" +
											"[HighlightGreen][Stats][NoColor]" +
											"[HighlightRed][Constraints][NoColor]" +
											"[HighlightOrange][QuoteStart][Flavortext][QuoteEnd][NoColor]" +
											"\n\n" +
											"[HighlightGreen][SensorEffects]: \n" +
											"[SensorEffectValue]", tags, GameManager.DefaultResources);

			return tooltip;
		}

		/// <summary>
		/// Combines the weapon tooltip with a section describing its built-in trap. The caller must
		/// ensure the weapon has at least one BuiltInTrap ability. The value of the first such
		/// ability must also match the ID of an entry in GameManager.Items.Traps. Otherwise either
		/// ToList()[0] throws ArgumentOutOfRangeException.
		/// </summary>
		static string GetWeaponWithTrapToolTip(Weapon weapon)
		{
			var stats = weapon.GetStatText();
			var constraints = weapon.GetConstraintText();
			// The ability's Value field holds the trap ID. If several BuiltInTrap abilities exist,
			// only the first one is used.
			var trapID = weapon.SpecialAbilities.Where(ability => ability.Ability == SpecialAbility.Abilities.BuiltInTrap).ToList()[0].Value;
			var trap = GameManager.Items.Traps.Where(t => t.ID == trapID).ToList()[0];
			// When ShowSellPrices is set, the sell price is the city's currency symbol followed by
			// the value and a newline. When it is not set, the entry is empty and the gold line
			// disappears.
			var tags = new Dictionary<string, string>
			{
				{ "[HighlightGreen]", "s:HighlightGreen" },
				{ "[WeaponName]", weapon.Name },
				{ "[ItemType]", "l:Weapon" },
				{ "[HighlightBlue]", "s:HighlightBlue" },
				{ "[HighlightGold]", "s:HighlightGold" },
				{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + weapon.SellValue + "\n" : string.Empty },
				{ "[Manufacturer]", "l:Manufacturer" },
				{ "[WeaponManufacturer]", weapon.Manufacturer },
				{ "[Type]", "l:Type" },
				{ "[WeaponType]", weapon.WeaponType },
				{ "[Range]", "l:Range" },
				{ "[WeaponRange]", weapon.Range.ToString(CultureInfo.InvariantCulture) },
				{ "[Damage]", "l:Damage" },
				{ "[WeaponDamage]", weapon.DamageGhosts.ToString(CultureInfo.InvariantCulture) },
				{ "[Precision]", "l:Precision" },
				{ "[WeaponPrecision]", weapon.Precision.ToString(CultureInfo.InvariantCulture) },
				{ "[Weight]", "l:Weight" },
				{ "[WeaponWeight]", weapon.Weight.ToString(CultureInfo.InvariantCulture)},
				{ "[Stats]", stats + (stats.Length > 0 ? "\n\n" : string.Empty) },
				{ "[HighlightRed]", "s:HighlightRed" },
				{ "[Constraints]", constraints + (constraints.Length > 0 ? "\n\n" : string.Empty) },
				{ "[HighlightOrange]", "s:HighlightOrange" },
				{ "[QuoteStart]", "l:QuoteStart" },
				{ "[Flavortext]", weapon.FlavorText },
				{ "[QuoteEnd]", "l:QuoteEnd" },
				{ "[NoColor]", "[-]" },

				//BuildIn Trap
				{ "[TrapType]", trap.TrapType },
				{ "[Capacity]", "l:Capacity" },
				{ "[TrapCapacity]", trap.Capacity.ToString(CultureInfo.InvariantCulture) },
				{ "[MaxGhostEP]", "l:MaxGhostEP" },
				{ "[TrapMaxGhostEP]", trap.MaxGhostEP.ToString(CultureInfo.InvariantCulture) },
				{ "[CatchChance]", "l:CatchChance" },
				{ "[TrapCatchChance]", trap.CatchChance.ToString(CultureInfo.InvariantCulture) },
				{ "[BuiltInTrap]", "l:BuiltInTrap" }
			};

			// The trap section reuses the [Type] label with the trap's own type value. No
			// [TrapWeight] appears, because the trap is part of the weapon and is not carried
			// separately.
			var tooltip = Strings.FormatEx("[HighlightGreen][WeaponName][NoColor]\n" +
											"[HighlightGreen][ItemType][NoColor]\n" +
											"[HighlightGold][SellValue][NoColor]" +
												"[HighlightBlue][Manufacturer]:[NoColor] [WeaponManufacturer]\n" +
											"[HighlightBlue][Type]:[NoColor] [WeaponType]\n" +
											"[HighlightBlue][Range]:[NoColor] [WeaponRange]\n" +
											"[HighlightBlue][Damage]:[NoColor] [WeaponDamage]\n" +
											"[HighlightBlue][Precision]:[NoColor] [WeaponPrecision]%\n" +
											"[HighlightBlue][Weight]:[NoColor] [WeaponWeight]kg\n" +
											"\n" +
											"[HighlightOrange][BuiltInTrap][NoColor]" +
											"\n" +
											"[HighlightBlue][Type]:[NoColor] [TrapType]\n" +
											"[HighlightBlue][Capacity]:[NoColor] [TrapCapacity]\n" +
											"[HighlightBlue][MaxGhostEP]:[NoColor] [TrapMaxGhostEP]\n" +
											"[HighlightBlue][CatchChance]:[NoColor] [TrapCatchChance]%\n" +
											"\n" +
											"[HighlightGreen][Stats][NoColor]" +
											"[HighlightRed][Constraints][NoColor]" +
											"[HighlightOrange][QuoteStart][Flavortext][QuoteEnd][NoColor]", tags, GameManager.DefaultResources);

			return tooltip;
		}

		/// <summary>
		/// Builds a hunter's tooltip in one of two layouts. Hunters offered in the market get hire
		/// costs and no debuff line. Other hunters get a debuff line whenever they have removable
		/// debuffs.
		/// </summary>
		public static string GetHunterToolTip(Management.Hunter referencedHunter)
		{
			// The hunter counts as in the market when any market entry references the same hunter
			// object. The cast assumes every value in Market.Contents is a HunterItem and throws
			// InvalidCastException otherwise.
			var isInMarket =
				GameManager.Market.Contents.Any(h => ((HunterItem)h.Value).ReferencedHunter == referencedHunter);

			// Only effects flagged RemoveableDebuff are listed. Their tooltip strings are joined
			// with ", ".
			var tempEffects = referencedHunter.Profile.Effects.Where(e => e.RemoveableDebuff).Select(e => e.GetTooltipString()).ToArray();
			var effects = string.Join(", ", tempEffects);

			// Current attribute values are paired with the Max of the matching attribute so that
			// each line reads as current / maximum. Salary and hire costs go through
			// Finances.GetMoneyText instead of invariant formatting.
			var tags = new Dictionary<string, string>
			{
				{ "[HighlightGreen]", "s:HighlightGreen" },
				{ "[HunterNameValue]", referencedHunter.Profile.Name },
				{ "[HunterClassValue]", "l:" + referencedHunter.Profile.Type.ToString() },

				{ "[Level]", "l:HunterLevel" },
				{ "[LevelValue]", referencedHunter.Profile.Level.ToString(CultureInfo.InvariantCulture) },

				{ "[Strength]", "l:Strength" },
				{ "[StrengthValue]", referencedHunter.Profile.CurrentStrength.ToString(CultureInfo.InvariantCulture) },
				{ "[StrengthMaxValue]", referencedHunter.Profile.Strength.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[Constitution]", "l:Constitution" },
				{ "[ConstitutionValue]", referencedHunter.Profile.CurrentConstitution.ToString(CultureInfo.InvariantCulture) },
				{ "[ConstitutionMaxValue]", referencedHunter.Profile.Constitution.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[Intelligence]", "l:Intelligence" },
				{ "[IntelligenceValue]", referencedHunter.Profile.CurrentIntelligence.ToString(CultureInfo.InvariantCulture) },
				{ "[IntelligenceMaxValue]", referencedHunter.Profile.Intelligence.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[Aim]", "l:Aim" },
				{ "[AimValue]", referencedHunter.Profile.CurrentAim.ToString(CultureInfo.InvariantCulture) },
				{ "[AimMaxValue]", referencedHunter.Profile.Aim.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[Moral]", "l:Moral" },
				{ "[MoralValue]", referencedHunter.Profile.CurrentMoral.ToString(CultureInfo.InvariantCulture) },
				{ "[MoralMaxValue]", referencedHunter.Profile.Moral.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[Sanity]", "l:Sanity" },
				{ "[SanityValue]", referencedHunter.Profile.CurrentSanity.ToString(CultureInfo.InvariantCulture) },
				{ "[SanityMaxValue]", referencedHunter.Profile.Sanity.Max.ToString(CultureInfo.InvariantCulture) },

				{ "[WalkingDistance]", "l:WalkingDistance" },
				{ "[WalkingDistanceValue]", referencedHunter.Profile.WalkingDistance.ToString(CultureInfo.InvariantCulture) },

				{ "[WeightCapacityValue]", referencedHunter.Profile.WeightCapacity.ToString(CultureInfo.InvariantCulture) },
				{ "[CurrentWeight]", referencedHunter.Profile.Inventory.Weight.ToString(CultureInfo.InvariantCulture) },
				{ "[WeightCapacity]", "l:WeightCapacity"},

				{ "[HighlightBlue]", "s:HighlightBlue" },
				{ "[HighlightGold]", "s:HighlightGold" },
				{ "[HighlightOrange]", "s:HighlightOrange" },
				{ "[HighlightRed]", "s:HighlightRed" },

				{ "[Salary]", "l:Salary"},
				{ "[SalaryValue]", GameManager.Finances.GetMoneyText(referencedHunter.Profile.Salary)},
				{ "[HireCosts]", "l:HireCosts"},
				{ "[HireCostsValue]", GameManager.Finances.GetMoneyText(referencedHunter.Profile.HireCosts)},
				
				{ "[Debuffs]", effects },
				{ "[Tab]", "   " },
				{ "[NoColor]", "[-]" },

				{ "[ScientistHighlight]", referencedHunter.Profile.Type == HunterProfile.ProfileType.Scientist ? "s:HighlightGreen" : "s:HighlightBlue" },
				{ "[BruiserHighlight]", referencedHunter.Profile.Type == HunterProfile.ProfileType.Bruiser ? "s:HighlightGreen" : "s:HighlightBlue" },
				{ "[ShooterHighlight]", referencedHunter.Profile.Type == HunterProfile.ProfileType.Shooter ? "s:HighlightGreen" : "s:HighlightBlue" },
				{ "[LeaderHighlight]", referencedHunter.Profile.Type == HunterProfile.ProfileType.Leader ? "s:HighlightGreen" : "s:HighlightBlue" }
			};

			var format = "[HighlightGold][HunterNameValue][NoColor]\n";

			// The debuff line is added only when the joined string is neither empty nor a single
			// space. With no removable debuffs the join yields an empty string, and the line is
			// skipped.
			if (!effects.Equals(String.Empty) && !effects.Equals(" "))
			{
				format += "[HighlightRed]([Debuffs])[NoColor]\n";
			}

			// The orange [Tab] lines show values derived from the attribute above them. Weight
			// capacity is indented under Strength, and walking distance is indented under
			// Constitution.
			format += "[HighlightGreen][Level]-[LevelValue] [HunterClassValue][NoColor]" +

					  "\n" +
					  "[HighlightBlue][Salary][NoColor] [HighlightGold][SalaryValue][NoColor]" + "\n" +
					  "\n" +
					  "[HighlightBlue][Sanity]:[NoColor] [SanityValue] / [SanityMaxValue]" + "\n" +
					  "[BruiserHighlight][Strength]:[NoColor] [StrengthValue] / [StrengthMaxValue]" + "\n" +
					  "[HighlightOrange][Tab][WeightCapacity]:[NoColor] [CurrentWeight] / [WeightCapacityValue] kg" + "\n" +
					  "[BruiserHighlight][Constitution]:[NoColor] [ConstitutionValue] / [ConstitutionMaxValue]" + "\n" +
					  "[HighlightOrange][Tab][WalkingDistance]:[NoColor] [WalkingDistanceValue]" + "\n" +
					  "[ScientistHighlight][Intelligence]:[NoColor] [IntelligenceValue] / [IntelligenceMaxValue]" + "\n" +
					  "[ShooterHighlight][Aim]:[NoColor] [AimValue] / [AimMaxValue]" + "\n" +
					  "[LeaderHighlight][Moral]:[NoColor] [MoralValue] / [MoralMaxValue]";

			// For a market hunter the format is replaced completely, not extended. Any debuff line
			// added earlier is discarded, and a hire cost line is inserted after the salary.
			if (isInMarket)
			{
				format = "[HighlightGold][HunterNameValue][NoColor]\n" +
						 "[HighlightGreen][Level]-[LevelValue] [HunterClassValue][NoColor]" +

						 "\n" +
						 "[HighlightBlue][Salary][NoColor] [HighlightGold][SalaryValue][NoColor]" +
						 "\n" +
						 "[HighlightBlue][HireCosts][NoColor] [HighlightGold][HireCostsValue][NoColor]" +
						 "\n" +
						 "\n" +
						 "[HighlightBlue][Sanity]:[NoColor] [SanityValue] / [SanityMaxValue]" + "\n" +
						 "[BruiserHighlight][Strength]:[NoColor] [StrengthValue] / [StrengthMaxValue]" +
						 "\n" +
						 "[HighlightOrange][Tab][WeightCapacity]:[NoColor] [CurrentWeight] / [WeightCapacityValue] kg" + "\n" +
						 "[BruiserHighlight][Constitution]:[NoColor] [ConstitutionValue] / [ConstitutionMaxValue]" + "\n" +
						 "[HighlightOrange][Tab][WalkingDistance]:[NoColor] [WalkingDistanceValue]" +
						 "\n" +
						 "[ScientistHighlight][Intelligence]:[NoColor] [IntelligenceValue] / [IntelligenceMaxValue]" +
						 "\n" +
						 "[ShooterHighlight][Aim]:[NoColor] [AimValue] / [AimMaxValue]" +
						 "\n" +
						 "[LeaderHighlight][Moral]:[NoColor] [MoralValue] / [MoralMaxValue]";
			}



			var toolTip = Strings.FormatEx(format, tags, GameManager.DefaultResources);

			return toolTip;
		}

		/// <summary>
		/// Static and independent of any slot. Speed uses a "c:" prefixed entry, while the fluid
		/// and distance unit names come from CitySpecifics and are turned into "l:" keys.
		/// </summary>
		public static string GetCarTooltip(Car car)
		{
			var tags = new Dictionary<string, string>
						{
							{ "[HighlightGreen]", "s:HighlightGreen" },
							{ "[HighlightBlue]", "s:HighlightBlue" },
							{ "[HighlightGold]", "s:HighlightGold" },
							{ "[CarName]", car.Stats.Name },
							{ "[Seats]", "l:Seats" },
							{ "[CarSeats]", car.Stats.Seats.ToString(CultureInfo.InvariantCulture) },
							{ "[Slots]", "l:Slots" },
							{ "[CarSlots]", car.Stats.Slots.ToString(CultureInfo.InvariantCulture) },
							{ "[Speed]", "l:Speed" },
							{ "[CarSpeed]", car.Stats.Speed.ToString(CultureInfo.InvariantCulture) },
							{ "[SpeedUnit]", "c:CarSpeedUnit" },
							{ "[FuelVolume]", "l:FuelVolume" },
							{ "[CarFuelVolume]", car.Stats.FuelCapacity.ToString(CultureInfo.InvariantCulture) },
							{ "[FluidUnit]", "l:" + GameManager.CitySpecifics.GetString("FluidUnit") },
							{ "[Mileage]", "l:Mileage" },
							{ "[CarMileage]", car.Stats.Mileage.ToString(CultureInfo.InvariantCulture) },
							{ "[DistanceUnit]", "l:" + GameManager.CitySpecifics.GetString("DistanceUnit") }
						};

			// This layout closes colours with a literal "[-]" and defines no [NoColor] tag.
			// Mileage is printed as fluid units per distance unit.
			var tooltip = Strings.FormatEx("[HighlightGold][CarName][-]\n" +
											"[HighlightBlue][Seats]:[-] [CarSeats]\n" +
											"[HighlightBlue][Slots]:[-] [CarSlots]\n" +
											"[HighlightBlue][Speed]:[-] [CarSpeed] [SpeedUnit]\n" +
											"[HighlightBlue][FuelVolume]:[-] [CarFuelVolume] [FluidUnit]\n" +
											"[HighlightBlue][Mileage]:[-] [CarMileage] [FluidUnit]/[DistanceUnit]\n", tags, GameManager.DefaultResources);

			return tooltip;
		}

		/// <summary>
		/// Standard weapon tooltip. A cooldown line is added only while the weapon is still cooling
		/// down.
		/// </summary>
		public static string GetWeaponToolTip(Weapon weapon)
		{
			var stats = weapon.GetStatText();
			var constraints = weapon.GetConstraintText();
			var tags = new Dictionary<string, string>
						{
							{ "[HighlightGreen]", "s:HighlightGreen" },
							{ "[WeaponName]", weapon.Name },
							{ "[ItemType]", "l:Weapon" },
							{ "[HighlightBlue]", "s:HighlightBlue" },
							{ "[HighlightGold]", "s:HighlightGold" },
							{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + weapon.SellValue + "\n" : string.Empty },
							{ "[Manufacturer]", "l:Manufacturer" },
							{ "[WeaponManufacturer]", weapon.Manufacturer },
							{ "[Type]", "l:Type" },
							{ "[WeaponType]", weapon.WeaponType },
							{ "[Range]", "l:Range" },
							{ "[WeaponRange]", weapon.Range.ToString(CultureInfo.InvariantCulture) },
							{ "[Damage]", "l:Damage" },
							{ "[WeaponDamage]", weapon.DamageGhosts.ToString(CultureInfo.InvariantCulture) },
							{ "[Precision]", "l:Precision" },
							{ "[WeaponPrecision]", weapon.Precision.ToString(CultureInfo.InvariantCulture) },
							{ "[Weight]", "l:Weight" },
							{ "[WeaponWeight]", weapon.Weight.ToString(CultureInfo.InvariantCulture)},
							{ "[Stats]", stats + (stats.Length > 0 ? "\n\n" : string.Empty) },
							{ "[RemainingCooldown]", "l:RemainingCooldown" },
							{ "[HighlightRed]", "s:HighlightRed" },
							{ "[Constraints]", constraints + (constraints.Length > 0 ? "\n\n" : string.Empty) },
							{ "[HighlightOrange]", "s:HighlightOrange" },
							{ "[QuoteStart]", "l:QuoteStart" },
							{ "[Flavortext]", weapon.FlavorText },
							{ "[QuoteEnd]", "l:QuoteEnd" },
							{ "[NoColor]", "[-]" }
						};
			// The cooldown text is spliced into the format string before FormatEx runs, so its
			// [HighlightRed] and [RemainingCooldown] placeholders are still replaced from the tag
			// dictionary. For example, a remaining cooldown of 2 inserts
			// "\n[HighlightRed][RemainingCooldown][-]: 2\n" between the constraints and the
			// flavour text. The number is formatted with the current culture, unlike the other
			// values.
			var remainingCooldown = weapon.remainingCooldown > 0 ? "\n[HighlightRed][RemainingCooldown][-]: " + weapon.remainingCooldown.ToString() + "\n" : String.Empty;
			var format = "[HighlightGreen][WeaponName][NoColor]\n" +
						"[HighlightGreen][ItemType][NoColor]\n" +
						"[HighlightGold][SellValue][NoColor]" +
							"[HighlightBlue][Manufacturer]:[NoColor] [WeaponManufacturer]\n" +
						"[HighlightBlue][Type]:[NoColor] [WeaponType]\n" +
						"[HighlightBlue][Range]:[NoColor] [WeaponRange]\n" +
						"[HighlightBlue][Damage]:[NoColor] [WeaponDamage]\n" +
						"[HighlightBlue][Precision]:[NoColor] [WeaponPrecision]%\n" +
						"[HighlightBlue][Weight]:[NoColor] [WeaponWeight]kg\n" +
						"\n" +
						"[HighlightGreen][Stats][NoColor]" +
								"[HighlightRed][Constraints][NoColor]" + remainingCooldown +
							"[HighlightOrange][QuoteStart][Flavortext][QuoteEnd][NoColor]";

			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}

		/// <summary>
		/// Inventory trap tooltip. A full trap is marked in red twice: on its name, which is
		/// followed by the "Full" label, and on its capacity label.
		/// </summary>
		public static string GetTrapToolTip(Trap trap)
		{
			var stats = trap.GetStatText();
			var constraints = trap.GetConstraintText();
			// Free space equals capacity minus the ghosts inside. For example, a capacity of 3
			// with 1 ghost inside gives 2, shown as "2 /  3" through [TrapCaughtGhosts] and
			// [TrapCapacity]. A value of zero or less counts as full.
			var remainingCapacity = trap.Capacity - trap.CurrentAmountGhostsInside;
			var isFull = false;
			if (remainingCapacity <= 0)
			{
				isFull = true;
			}
			var tags = new Dictionary<string, string>
						{
							{ "[HighlightGreen]", "s:HighlightGreen" },
							{ "[TrapName]", trap.Name },
							{ "[TrapFull]", "l:Full" },
							{ "[ItemType]", "l:Trap" },
							{ "[HighlightBlue]", "s:HighlightBlue" },
							{ "[HighlightGold]", "s:HighlightGold" },
							{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + trap.SellValue + "\n" : string.Empty },
							{ "[Manufacturer]", "l:Manufacturer" },
							{ "[TrapManufacturer]", trap.Manufacturer },
							{ "[Type]", "l:Type" },
							{ "[TrapType]", trap.TrapType },
							{ "[Capacity]", "l:Capacity"},
							{ "[TrapCapacity]", trap.Capacity.ToString(CultureInfo.InvariantCulture) },
							{ "[TrapCaughtGhosts]", remainingCapacity.ToString(CultureInfo.InvariantCulture) + " / " },
							{ "[CatchChance]", "l:CatchChance" },
							{ "[TrapCatchChance]", trap.CatchChance.ToString(CultureInfo.InvariantCulture) },
							{ "[Weight]", "l:Weight" },
							{ "[TrapWeight]", trap.Weight.ToString(CultureInfo.InvariantCulture)},
							{ "[Stats]", stats + (stats.Length > 0 ? "\n\n" : string.Empty) },
							{ "[HighlightRed]", "s:HighlightRed" },
							{ "[Constraints]", constraints + (constraints.Length > 0 ? "\n\n" : string.Empty) },
							{ "[HighlightOrange]", "s:HighlightOrange" },
							{ "[QuoteStart]", "l:QuoteStart" },
							{ "[Flavortext]", trap.FlavorText },
							{ "[QuoteEnd]", "l:QuoteEnd" },
							{ "[MaxGhostEP]", "l:MaxGhostEP"},
							{ "[TrapMaxGhostEP]", trap.MaxGhostEP.ToString(CultureInfo.InvariantCulture) },
							{ "[NoColor]", "[-]" }
						};
			// The format is built in pieces so that only the name line and the capacity line
			// change between full and non-full traps. The remaining lines are shared.
			var format = string.Empty;
			if (isFull)
			{
				format += "[HighlightRed][TrapName][TrapFull][NoColor]\n";
			}
			else
			{
				format += "[HighlightGreen][TrapName][NoColor]\n";
			}
			format += "[HighlightGreen][ItemType][NoColor]\n" +
						   "[HighlightGold][SellValue][NoColor][HighlightBlue][Manufacturer]:[NoColor] [TrapManufacturer]\n" +
						   "[HighlightBlue][Type]:[NoColor] [TrapType]\n";

			if (isFull)
			{
				format += "[HighlightRed][Capacity]:[NoColor] [TrapCaughtGhosts] [TrapCapacity] \n";
			}
			else
			{
				format += "[HighlightBlue][Capacity]:[NoColor] [TrapCaughtGhosts] [TrapCapacity] \n";
			}

			format +=  "[HighlightBlue][MaxGhostEP]:[NoColor] [TrapMaxGhostEP]\n" +
						"[HighlightBlue][CatchChance]:[NoColor] [TrapCatchChance]%\n" +
						"[HighlightBlue][Weight]:[NoColor] [TrapWeight]kg\n" +
						"\n" +
						"[HighlightGreen][Stats][NoColor]" +
								"[HighlightRed][Constraints][NoColor]" +
							"[HighlightOrange][QuoteStart][Flavortext][QuoteEnd][NoColor]";

			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}

		/// <summary>
		/// Tooltip for suits, glasses and car upgrades. The three car upgrade types share one
		/// "CarUpgrade" type label. Any other OtherItem type throws ArgumentOutOfRangeException, as
		/// in OnTooltip.
		/// </summary>
		string GetOtherItemTooltip(OtherItem otherItem)
		{
			var effect = otherItem.GetEffectText();
			var itemType = String.Empty;
			switch (otherItem.Type)
			{
				case OtherItem.ItemType.Suit:
					itemType = "Suit";
					break;
				case OtherItem.ItemType.Glasses:
					itemType = "Glasses";
					break;
				case OtherItem.ItemType.Siren:
				case OtherItem.ItemType.SpaceUpgrade:
				case OtherItem.ItemType.Ectomotor:
					itemType = "CarUpgrade";
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// [Effect] gets two trailing line breaks only when there is effect text. [UniqueLimit]
			// is used only by the car layout.
			var tags = new Dictionary<string, string>
						{
							{ "[HighlightGreen]", "s:HighlightGreen" },
							{ "[ItemName]", otherItem.Name },
							{ "[ItemType]", "l:" + itemType },
							{ "[HighlightGold]", "s:HighlightGold" },
							{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + otherItem.SellValue + "\n" : string.Empty },
							{ "[HighlightBlue]", "s:HighlightBlue" },
							{ "[Manufacturer]", "l:Manufacturer" },
							{ "[ItemManufacturer]", otherItem.Manufacturer },
							{ "[Weight]", "l:Weight" },
							{ "[ItemWeight]", otherItem.Weight.ToString(CultureInfo.InvariantCulture)},
							{ "[Effect]", effect + (effect.Length > 0 ? "\n\n" : string.Empty) },
							{ "[HighlightOrange]", "s:HighlightOrange" },
							{ "[HighlightRed]", "s:HighlightRed" },
							{ "[QuoteStart]", "l:QuoteStart" },
							{ "[Flavortext]", otherItem.FlavorText },
							{ "[QuoteEnd]", "l:QuoteEnd" },
							{ "[NoColor]", "[-]" },
							{ "[UniqueLimit]", "l:CarEquipUniqueLimit" }
						};
			string format;
			// Car items leave out the weight line. They can also show a red notice about the
			// unique equip limit when the item is Unique.
			if (otherItem.CarItem)
			{
				format = "[HighlightGreen][ItemName][NoColor]\n" +
						 "[HighlightGreen][ItemType][NoColor]\n" +
						 "[HighlightGold][SellValue][NoColor][HighlightBlue][Manufacturer]:[NoColor] [ItemManufacturer]\n" +
						 "\n";

				if (otherItem.Unique)
				{
					format += "[HighlightRed][UniqueLimit][NoColor]\n" +
							  "\n";
				}

				// [HighlightOrange] is always emitted, but the quote and its closing [NoColor] are
				// added only when the flavour text is not blank after trimming. A blank flavour
				// text therefore leaves the orange colour open at the end.
				format += "[HighlightGreen][Effect][NoColor][HighlightOrange]";
				format += String.IsNullOrEmpty(otherItem.FlavorText.Trim()) ? string.Empty : "[QuoteStart][Flavortext][QuoteEnd][NoColor]";
			}
			else
			{
				format = "[HighlightGreen][ItemName][NoColor]\n" +
						 "[HighlightGreen][ItemType][NoColor]\n" +
						 "[HighlightGold][SellValue][NoColor][HighlightBlue][Manufacturer]:[NoColor] [ItemManufacturer]\n" +
						 "[HighlightBlue][Weight]:[NoColor] [ItemWeight]kg\n" +
						 "\n" +
						 "[HighlightGreen][Effect][NoColor][HighlightOrange]";

				format += String.IsNullOrEmpty(otherItem.FlavorText.Trim()) ? string.Empty : "[QuoteStart][Flavortext][QuoteEnd][NoColor]";
			}

			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}

		/// <summary>
		/// Ghost tooltip whose detail depends on the scanner's additionalTooltipInformationLevel.
		/// Level 1 and level 2 reveal progressively more stats, and any other value shows only the
		/// name and ectopower, followed by an unknown-encounter note.
		/// </summary>
		public static string GetGhostTooltip(BasicGhost ghost)
		{
			// A TeaRexling ghost is replaced by the first ghost in BattleManager.Ghosts before
			// anything is read. The tooltip therefore shows that ghost's data, and the Ghosts list
			// must not be empty at this point.
			if (ghost.Profile.ghostType == GhostType.TeaRexling) ghost = GameManager.BattleManager.Ghosts[0];
			// Abilities are split by IsSuffix. Ordinary abilities become one tooltip line each in
			// the special abilities section.
			var abilities = ghost.Profile.Abilities.Where(ability => !ability.IsSuffix).Select(ability => ability.GetTooltipString()).ToArray();
			var specialAbilities = string.Join("\n", abilities);

			// Suffix abilities are joined with spaces and later shown in parentheses after the
			// ghost type. For example, suffixes "A" and "B" give " (A B)", and no suffixes give an
			// empty string with no brackets.
			var suffixes = ghost.Profile.Abilities.Where(ability => ability.IsSuffix).Select(ability => ability.GetSuffixString()).ToArray();
			var suffixString = string.Join(" ", suffixes).Trim();

			var tags = new Dictionary<string, string>
			{
				{ "[HighlightGreen]", "s:HighlightGreen"},
				{ "[HighlightBlue]", "s:HighlightBlue" },
				{ "[HighlightGold]", "s:HighlightGold" },
				{ "[HighlightOrange]", "s:HighlightOrange" },
				{ "[UnknownEncounter]", "l:UnknownEncounter" },
				{ "[Summoned]", ghost.Profile.summoned ? GameManager.Localization.GetString("Summoned") + " " : string.Empty },
				{ "[GhostTypeValue]", ghost.Profile.LocalizedGhostType},
				{ "[Ectopower]", "l:Ectopower" },
				{ "[EctopowerValue]", ghost.Profile.life.ToString(CultureInfo.InvariantCulture) },
				{ "[DamageHumans]", "l:DamageHumans" },
				{ "[DamageHumansValue]", ghost.Profile.damageHumans.ToString(CultureInfo.InvariantCulture) },
				{ "[SpecialAbilities]", "l:SpecialAbilities" },
				{ "[SpecialAbilitiesValue]", specialAbilities },
				{ "[Suffixes]", suffixString == string.Empty ? string.Empty : " (" + suffixString + ")"},
				{ "[Movement]", "l:Movement" },
				{ "[MovementValue]", ghost.Profile._movementPoints.ToString(CultureInfo.InvariantCulture) },
				{ "[AttackReach]", "l:AttackReach" },
				{ "[AttackReachValue]", ghost.Profile._attackReach.ToString(CultureInfo.InvariantCulture) },
				{ "[HitChance]", "l:HitChance" },
				{ "[HitChanceValue]", ghost.Profile.hitChance.ToString(CultureInfo.InvariantCulture) },
				
				{ "[Ectopoints]", "l:Ectopoints" },
				{ "[EctopointsValue]", ghost.Profile.EctoPointsValue.ToString(CultureInfo.InvariantCulture) },


				{ "[NoColor]", "[-]" }
			};

			var format = string.Empty;

			//The ghost was scaned successfully
			if (GameManager.BattleManager.Scanner.additionalTooltipInformationLevel == 1)
			{
					// Level 1 shows ectopower, movement and damage to humans. In every layout the
					// special abilities section appears only when ordinary abilities exist and the
					// scanner's showSpecialAbilities flag is set.
					format = "[HighlightGold][Summoned][GhostTypeValue][NoColor][HighlightGreen][Suffixes][NoColor]\n" +
						 "[HighlightBlue][Ectopower]:[NoColor] [EctopowerValue]\n" +
						 "[HighlightBlue][Movement]:[NoColor] [MovementValue]\n" +
						 "[HighlightBlue][DamageHumans]:[NoColor] [DamageHumansValue]\n" +
						 ((abilities.Length > 0 && GameManager.BattleManager.Scanner.showSpecialAbilities) ? "\n\n[HighlightGreen][SpecialAbilities]:[NoColor] \n" +
						 "[SpecialAbilitiesValue]" : string.Empty);
			}
			else if (GameManager.BattleManager.Scanner.additionalTooltipInformationLevel == 2)
			{
				// Level 2 adds ectopoints, attack reach and hit chance to the level 1 fields.
				format = "[HighlightGold][Summoned][GhostTypeValue][NoColor][HighlightGreen][Suffixes][NoColor]\n" +
							"[HighlightBlue][Ectopower]:[NoColor] [EctopowerValue]\n" +
							"[HighlightBlue][Ectopoints]:[NoColor] [EctopointsValue]\n" +
							"[HighlightBlue][Movement]:[NoColor] [MovementValue]\n" +
							"[HighlightBlue][DamageHumans]:[NoColor] [DamageHumansValue]\n" +
							"[HighlightBlue][AttackReach]:[NoColor] [AttackReachValue]\n" +
							"[HighlightBlue][HitChance]:[NoColor] [HitChanceValue]%" +
							((abilities.Length > 0 && GameManager.BattleManager.Scanner.showSpecialAbilities) ? "\n\n[HighlightGreen][SpecialAbilities]:[NoColor] \n[SpecialAbilitiesValue]" : string.Empty);
			}
			// the player did not scan the ghost yet
			else
			{
				format = "[HighlightGold][Summoned][GhostTypeValue][NoColor][HighlightGreen][Suffixes][NoColor]\n" +
					 "\n" +
					 "[HighlightBlue][Ectopower]:[NoColor] [EctopowerValue]\n" +
					 "\n" +
					 "[HighlightGreen][UnknownEncounter][NoColor]" +
						(abilities.Length > 0 && GameManager.BattleManager.Scanner.showSpecialAbilities ? "\n\n[HighlightGreen][SpecialAbilities]:[NoColor] \n[SpecialAbilitiesValue]" : string.Empty);
			}



			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}

		/// <summary>
		/// Tooltip for a trap already placed in the battle. Remaining space uses the placed trap's
		/// caughtGhosts count and not the item's own counter. The stats are inserted without extra
		/// line breaks, and there are no constraint or flavour sections.
		/// </summary>
		public static string GetPlacedTrapToolTip(BasicTrap trap)
		{
			var stats = trap.TrapItem.GetStatText();
			// For example, a capacity of 4 with 3 caught ghosts displays "1 /  4". No full state
			// is marked here, so a value of zero or less is shown as it is.
			var remainingCapacity = trap.TrapItem.Capacity - trap.caughtGhosts;

			var tags = new Dictionary<string, string>
						{
							{ "[HighlightGreen]", "s:HighlightGreen" },
							{ "[ItemType]", "l:Trap" },
							{ "[TrapName]", trap.TrapItem.Name },
							{ "[HighlightBlue]", "s:HighlightBlue" },
							{ "[HighlightGold]", "s:HighlightGold" },
							{ "[SellValue]", GameManager.ContainsState(GameManager.GameState.ShowSellPrices) ? GameManager.CitySpecifics.GetString("CurrencySymbol") + trap.TrapItem.SellValue + "\n" : string.Empty },
							{ "[Type]", "l:Type" },
							{ "[TrapType]", trap.TrapItem.TrapType },
							{ "[Capacity]", "l:Capacity" },
							{ "[TrapCapacity]", trap.TrapItem.Capacity.ToString(CultureInfo.InvariantCulture) },
							{ "[TrapCaughtGhosts]", remainingCapacity.ToString(CultureInfo.InvariantCulture) + " / "},
							{ "[CatchChance]", "l:CatchChance" },
							{ "[TrapCatchChance]", trap.TrapItem.CatchChance.ToString(CultureInfo.InvariantCulture) },
							{ "[Weight]", "l:Weight" },
							{ "[TrapWeight]", trap.TrapItem.Weight.ToString(CultureInfo.InvariantCulture)},
							{ "[Stats]", stats },
							{ "[HighlightOrange]", "s:HighlightOrange" },
							{ "[MaxGhostEP]", "l:MaxGhostEP"},
							{ "[TrapMaxGhostEP]", trap.TrapItem.MaxGhostEP.ToString(CultureInfo.InvariantCulture) },
							{ "[NoColor]", "[-]" }
						};

			var format = "[HighlightGreen][TrapName][NoColor]\n" +
						 "[HighlightGreen][ItemType][NoColor]\n" +
						 "[HighlightGold][SellValue][NoColor][HighlightBlue][Type]:[NoColor] [TrapType]\n" +
						 "[HighlightBlue][Capacity]:[NoColor] [TrapCaughtGhosts] [TrapCapacity] \n" +
						 "[HighlightBlue][MaxGhostEP]:[NoColor] [TrapMaxGhostEP]\n" +
						 "[HighlightBlue][CatchChance]:[NoColor] [TrapCatchChance]%\n" +
						 "[HighlightBlue][Weight]:[NoColor] [TrapWeight]kg\n" +
						 "\n" +
						 "[HighlightGreen][Stats][NoColor]";

			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}

		/// <summary>
		/// Finance tooltip that shows the title and the days left in the current week.
		/// </summary>
		public static string GetFinanceTooltip()
		{
			// The green colour markup is read directly from GameManager.Settings, not through an
			// "s:" tag. It is built into the value that String.Format places into the localized
			// "RemainingDays" template, which must therefore contain a {0} slot for the day count.
			var tags = new Dictionary<string, string>
			{
				{ "[HighlightGreen]", "s:HighlightGreen" },
				{ "[HighlightBlue]", "s:HighlightBlue" },
				{ "[HighlightGold]", "s:HighlightGold" },
				{ "[Finances]", "l:Finances" },
				{ "[RemainingDays]", String.Format(GameManager.Localization.GetString("RemainingDays"), GameManager.Settings.GetString("HighlightGreen") + GameManager.Finances.RestDaysInWeek+ "[-]")},
				{ "[NoColor]", "[-]" }
			};

			// [RemainingDays] is already fully formatted here, so FormatEx only has to replace the
			// title and the colour placeholders.
			var format = "[HighlightGreen][Finances][NoColor]\n" +
							 "\n" +
							 "[RemainingDays]";
			return Strings.FormatEx(format, tags, GameManager.DefaultResources);
		}
	}
}
