/*
 * Implements the concrete effects built by the base factory. Stat effects add ParamI to a hunter's
 * profile on equip and pass -ParamI on unequip. Two effects instead add themselves to the
 * profile's effect collection, and one shifts a movement bonus. Every class builds its tooltip by
 * mapping placeholder tokens to text keys and numbers for Strings.FormatEx. EctoFuelMotor changes
 * no stats but overrides the equip, unequip and swap checks for car inventories.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;

namespace Selnotor.Ghostcontrol.Interface
{
   /// <summary>
   /// Raises or lowers one hunter profile stat, chosen by the two-letter code in ParamS.
   /// </summary>
   public class ChangeProfileEffect : BaseEffect
   {
      public HunterProfile.ProfileValue ProfileValue;

      public ChangeProfileEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = false;
         // The accepted codes are ST, CO, IT, AI and MO. Any other string, including null, falls
         // to the default case and throws, so CreateByID fails for ID 1 when the code is bad.
         switch (paramS)
         {
            case "ST":
               ProfileValue = HunterProfile.ProfileValue.Strength;
               break;
            case "CO":
               ProfileValue = HunterProfile.ProfileValue.Constitution;
               break;
            case "IT":
               ProfileValue = HunterProfile.ProfileValue.Intelligence;
               break;
            case "AI":
               ProfileValue = HunterProfile.ProfileValue.Aim;
               break;
            case "MO":
               ProfileValue = HunterProfile.ProfileValue.Moral;
               break;
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      public override void OnEquip(Hunter hunter)
      {
         ChangeHunterProfile(hunter, ParamI);
      }

      public override void OnUnequip(Hunter hunter)
      {
         ChangeHunterProfile(hunter, -ParamI);
      }

      /// <summary>
      /// Car hooks are empty, so this effect changes nothing when its item goes into or out of a
      /// car.
      /// </summary>
      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      /// <summary>
      /// Changes both the stat's maximum and its current value by diff. Equip passes ParamI and
      /// unequip passes -ParamI, so with ParamI 3 the pair adds 3 to Strength.Max and
      /// CurrentStrength and later subtracts 3 from both.
      /// </summary>
      public void ChangeHunterProfile(Hunter hunter, int diff)
      {
         switch (ProfileValue)
         {
            case HunterProfile.ProfileValue.Strength:
               hunter.Profile.Strength.Max += diff;
               hunter.Profile.CurrentStrength += diff;
               break;
            case HunterProfile.ProfileValue.Constitution:
               hunter.Profile.Constitution.Max += diff;
               hunter.Profile.CurrentConstitution += diff;
               break;
            case HunterProfile.ProfileValue.Intelligence:
               hunter.Profile.Intelligence.Max += diff;
               hunter.Profile.CurrentIntelligence += diff;
               break;
            case HunterProfile.ProfileValue.Aim:
               hunter.Profile.Aim.Max += diff;
               hunter.Profile.CurrentAim += diff;
               break;
            case HunterProfile.ProfileValue.Moral:
               hunter.Profile.Moral.Max += diff;
               hunter.Profile.CurrentMoral += diff;
               break;
            default:
               // Reached only if ProfileValue holds a value outside the five handled cases; the
               // constructor never assigns such a value, but the public field allows one.
               throw new ArgumentOutOfRangeException();
         }
      }

      public override string GetTooltipString()
      {
         // The highlight is red for a negative ParamI and green otherwise. [Stat] is the l: prefix
         // joined to the enum name, such as l:Strength for code ST. InvariantCulture keeps the
         // number's format independent of the player's locale.
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", "l:" + ProfileValue},
            {"[Deviation]",  ParamI < 0 ? "-" : "+"},
            {"[BulletText]",  "s:BulletText"},
            {"[Value]",  ParamI.ToString(CultureInfo.InvariantCulture)},
            {"[Highlight]",  ParamI < 0 ? "s:HighlightRed" : "s:HighlightGreen"}
         };
         return Strings.FormatEx("[Highlight][BulletText] [Stat] [Deviation][Value][-]", replacements, GameManager.DefaultResources);
      }
   }

   /// <summary>
   /// Adds itself to the hunter's profile effect collection while equipped; ParamI appears as the
   /// reduction amount in the tooltip.
   /// </summary>
   public class DamageReductionEffect : BaseEffect
   {
      public DamageReductionEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = true;
      }

      public override void OnEquip(Hunter hunter)
      {
         hunter.Profile.Effects.Add(this);
      }

      public override void OnUnequip(Hunter hunter)
      {
         // Passes this exact instance, and BaseEffect does not override Equals, so a different
         // effect object with the same ID and parameters would not stand in for it.
         hunter.Profile.Effects.Remove(this);
      }

      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      public override string GetTooltipString()
      {
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", "l:ReduceDamage"},
            {"[BulletText]",  "s:BulletText"},
            {"[Amount]",  ParamI.ToString(CultureInfo.InvariantCulture)},
            {"[HighlightGreen]",  "s:HighlightGreen"}
         };
         return Strings.FormatEx("[HighlightGreen][BulletText] [Stat] [Amount][-]", replacements, GameManager.DefaultResources);
      }
   }

   /// <summary>
   /// Adds ParamI to the hunter's MovementBonus on equip and subtracts it on unequip; a negative
   /// ParamI lowers the bonus.
   /// </summary>
   public class ChangeMovementEffect : BaseEffect
   {
      public ChangeMovementEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = true;
      }

      public override void OnEquip(Hunter hunter)
      {
         hunter.Profile.MovementBonus += ParamI;
      }

      public override void OnUnequip(Hunter hunter)
      {
         hunter.Profile.MovementBonus -= ParamI;
      }

      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      public override string GetTooltipString()
      {
         // The text key depends on the sign: a positive ParamI selects l:IncreaseMovement, while
         // zero or a negative value selects l:DecreaseMovement. The highlight is red only when
         // ParamI is below zero.
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", ParamI > 0 ? "l:IncreaseMovement" : "l:DecreaseMovement"},
            {"[BulletText]",  "s:BulletText"},
            {"[Amount]",  ParamI.ToString(CultureInfo.InvariantCulture)},
            {"[Highlight]",  ParamI < 0 ? "s:HighlightRed" : "s:HighlightGreen"}
         };
         return Strings.FormatEx("[Highlight][BulletText] [Stat] [Amount][-]", replacements, GameManager.DefaultResources);
      }
   }

   /// <summary>
   /// Works like DamageReductionEffect: the instance sits in the profile's effect collection while
   /// equipped, and within this class ParamI is read only by the tooltip.
   /// </summary>
   public class AmplifyDamageEffect : BaseEffect
   {
      public AmplifyDamageEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = true;
      }

      public override void OnEquip(Hunter hunter)
      {
         hunter.Profile.Effects.Add(this);
      }

      public override void OnUnequip(Hunter hunter)
      {
         hunter.Profile.Effects.Remove(this);
      }

      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      public override string GetTooltipString()
      {
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", "l:AmplifyDamage"},
            {"[BulletText]",  "s:BulletText"},
            {"[Amount]",  ParamI.ToString(CultureInfo.InvariantCulture)},
            {"[HighlightGreen]",  "s:HighlightGreen"}
         };
         return Strings.FormatEx("[HighlightGreen][BulletText] [Stat] [Amount][-]", replacements, GameManager.DefaultResources);
      }
   }

   /// <summary>
   /// Applies ParamI to all five profile stats at once, both maximum and current values, and
   /// ignores ParamS.
   /// </summary>
   public class ChangeAllProfileEffect : BaseEffect
   {
      

      public ChangeAllProfileEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = false;
      
      }

      public override void OnEquip(Hunter hunter)
      {
         ChangeHunterProfile(hunter, ParamI);
      }

      public override void OnUnequip(Hunter hunter)
      {
         ChangeHunterProfile(hunter, -ParamI);
      }

      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      /// <summary>
      /// Equip passes ParamI and unequip passes -ParamI, so the ten additions cancel out when the
      /// same effect is equipped and then unequipped.
      /// </summary>
      public void ChangeHunterProfile(Hunter hunter, int diff)
      {
         hunter.Profile.Strength.Max += diff;
         hunter.Profile.Constitution.Max += diff;
         hunter.Profile.Intelligence.Max += diff;
         hunter.Profile.Aim.Max += diff;
         hunter.Profile.Moral.Max += diff;
         hunter.Profile.CurrentStrength += diff;
         hunter.Profile.CurrentConstitution += diff;
         hunter.Profile.CurrentIntelligence += diff;
         hunter.Profile.CurrentAim += diff;
         hunter.Profile.CurrentMoral += diff;
      }
      
      public override string GetTooltipString()
      {
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", "l:AllStats"},
            {"[BulletText]",  "s:BulletText"},
            {"[Amount]",  ParamI.ToString(CultureInfo.InvariantCulture)},
            {"[HighlightGreen]",  "s:HighlightGreen"}
         };
         return Strings.FormatEx("[HighlightGreen][BulletText][Stat] [Amount][-]", replacements, GameManager.DefaultResources);
         
      }
   }

   /// <summary>
   /// Has no equip or unequip behaviour for hunters or cars; it only supplies a tooltip with the
   /// l:IgnoreTrafficJams text.
   /// </summary>
   public class SirenEffect : BaseEffect
   {
      public SirenEffect(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = false;
      }

      public override void OnEquip(Hunter hunter)
      {
         
      }

      public override void OnUnequip(Hunter hunter)
      {
         
      }

      public override void OnEquip(Car car)
      {
         
      }

      public override void OnUnequip(Car car)
      {
         
      }

      public override string GetTooltipString()
      {
         var replacements = new Dictionary<string, string>
         {
            {"[Stat]", "l:IgnoreTrafficJams"},
            {"[BulletText]",  "s:BulletText"},
            {"[HighlightGreen]",  "s:HighlightGreen"}
         };
         return Strings.FormatEx("[HighlightGreen][BulletText][Stat][-]", replacements, GameManager.DefaultResources);
         
      }
   }

   /// <summary>
   /// Changes no stats itself. Instead, a car inventory refuses a second item carrying this effect,
   /// and unequipping such an item from a car is refused.
   /// </summary>
   public class EctoFuelMotor : BaseEffect
   {

      public EctoFuelMotor(int id, string paramS, int paramI)
         : base(id, paramS, paramI)
      {
         ApplyOnSavegameLoad = false;
      }

      public override void OnEquip(Hunter hunter)
      {

      }

      public override void OnUnequip(Hunter hunter)
      {

      }

      public override void OnEquip(Car car)
      {

      }

      public override void OnUnequip(Car car)
      {

      }

      public override bool OnCanEquip(Inventory.Inventory inventory)
      {
         // Equipping into a car is allowed only when no item already in the car's contents carries
         // an EctoFuelMotor; other inventory types always accept.
         if (inventory.Type == Inventory.Inventory.InventoryType.Car)
            return !inventory.Contents.Any(p => p.Value.Effects.Any(effect => effect is EctoFuelMotor));

         return true;
      }

      public override bool OnCanUnequip(Inventory.Inventory inventory)
      {
         // Returns false for car inventories, so unequipping from a car is always refused.
         return inventory.Type != Inventory.Inventory.InventoryType.Car;
      }

      /// <summary>
      /// Checks a swap between a source item and a target item. Only whether each item carries an
      /// EctoFuelMotor matters, since the filtered lists are used just for their counts.
      /// </summary>
      public override bool CanSwap(Inventory.Inventory sourceInventory, Inventory.BasicItem sourceItem, Inventory.Inventory targetInventory, Inventory.BasicItem targetItem)
      {
         var draggingEffects = sourceItem.Effects.Where(e => e is EctoFuelMotor).ToList();
         var destinationEffects = targetItem.Effects.Where(e => e is EctoFuelMotor).ToList();

         var draggingHasEffect = draggingEffects.Count > 0;
         var destinationHasEffect = destinationEffects.Count > 0;

         // Source item carries the effect: a move out of a non-car inventory is allowed at once,
         // which also skips the target check below. A move from a car to a non-car inventory is
         // refused, and car to car falls through.
         if (draggingHasEffect)
         {
            if (sourceInventory.Type != Inventory.Inventory.InventoryType.Car)
               return true;
            if (targetInventory.Type != Inventory.Inventory.InventoryType.Car)
               return false;
         }

         // Target item carries the effect: the swap is allowed when the target inventory is not a
         // car, and refused when it is a car but the source is not. For example, dropping a plain
         // item from a non-car inventory onto a car slot that holds the motor returns false.
         if (destinationHasEffect)
         {
            if (targetInventory.Type != Inventory.Inventory.InventoryType.Car)
               return true;
            if (sourceInventory.Type != Inventory.Inventory.InventoryType.Car)
               return false;
         }


         // Reached when neither item carries the effect or when both inventories are cars.
         return true;
      }

      public override string GetTooltipString()
      {
         var replacements = new Dictionary<string, string>
         {
            {"[BulletText]",  "s:BulletText"},
            {"[EctoEffect]",  "l:EctoEffect"},
            {"[PermanentEquip]",  "l:PermanentEquip"},
            {"[HighlightGreen]",  "s:HighlightGreen"}
         };
         // The tooltip has two bullet lines separated by a newline, holding the l:EctoEffect and
         // l:PermanentEquip texts.
         return Strings.FormatEx("[HighlightGreen][BulletText][EctoEffect]\n[BulletText][PermanentEquip][-]", replacements, GameManager.DefaultResources);
      }
   }
}
