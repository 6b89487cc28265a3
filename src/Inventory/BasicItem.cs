/*
 * Holds the shared data of an item: price, weight, stat requirements, special abilities and
 * attached effects. It turns those lists into newline-joined bullet text for display; an empty
 * list gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Inventory
{
   public abstract class BasicItem
   {
      public string Name;
      public string Manufacturer;
      public int Price;
      public GameManager.GamePhase Phase;
      public int Weight;
      public string FlavorText;
      public string SpriteName;
      public int ID;
      /// <summary>
      /// Starts true for every new object, and while it is true SellValue pays back the full Price.
      /// </summary>
      public bool BoughtRecently = true;
      

      public List<ItemConstraint> Constraints;
      public List<SpecialAbility> SpecialAbilities;
      public List<BaseEffect> Effects; 

      protected BasicItem()
      {
         Constraints = new List<ItemConstraint>();
         SpecialAbilities = new List<SpecialAbility>();
         Effects = new List<BaseEffect>();
      }

      /// <summary>
      /// Example: Price 200 with a SellFactor setting of 0.5 gives 100 once BoughtRecently is
      /// false; the product is rounded to the nearest integer.
      /// </summary>
      public int SellValue
      {
         get
         {
            if (BoughtRecently)
               return Price;
            
            return Mathf.RoundToInt(Price*GameManager.Settings.GetFloat("SellFactor"));
         }
      }

      public virtual BasicItem Clone()
      {
         // MemberwiseClone copies the fields but would leave the lists shared, so each list is
         // copied. The constraint, ability and effect objects inside are still the same instances
         // in both items.
         var clone = (BasicItem)MemberwiseClone();
         clone.Constraints = Constraints.ToList();
         clone.SpecialAbilities = SpecialAbilities.ToList();
         clone.Effects = Effects.ToList();
         return clone;
      }

      public string GetStatText()
      {
         var lines = new List<string>();

         foreach (var ability in SpecialAbilities)
         {
            // Abilities of type BuiltInTrap are left out, and a Value of zero prints only the
            // localized name, with no number after it.
            if (ability.Ability == SpecialAbility.Abilities.BuiltInTrap)
               continue;
            
            var line = "• ";
            line += GameManager.Localization.GetString(ability.Ability.ToString());
            line += ability.Value != 0 ? " " + ability.Value : string.Empty;
            lines.Add(line);
         }

         return string.Join("\n", lines.ToArray());

      }

      public string GetConstraintText()
      {
         var lines = new List<string>();

         foreach (var constraint in Constraints)
         {
            var line = "• " + GameManager.Localization.GetString("StatRequirement") + " ";
            line += GameManager.Localization.GetString(constraint.ProfileValue.ToString("G"));
            line += " " + constraint.MinValue;
            lines.Add(line);
         }

         return string.Join("\n", lines.ToArray());
      }

      public string GetEffectText()
      {
         return string.Join("\n", Effects.Select(effect => effect.GetTooltipString()).ToArray());
      }
   }

}
