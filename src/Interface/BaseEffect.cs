/*
 * Defines the shared base for item effects. Each effect keeps a numeric ID plus one string and one
 * integer parameter, and subclasses react when an item is equipped to or removed from a hunter or
 * a car. CreateByID turns a stored ID and its two parameters into the matching subclass. The
 * virtual checks let an effect block equipping, unequipping or swapping, and all of them allow by
 * default.
 */
using System;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;

namespace Selnotor.Ghostcontrol.Interface
{
   public abstract class BaseEffect
   {
      /// <summary>
      /// Stored exactly as passed to the constructor, so feeding the same ID and parameters back
      /// into CreateByID yields the same effect type.
      /// </summary>
      public int ID;
      public bool RemoveableDebuff;
      public bool ApplyOnSavegameLoad;
      /// <summary>
      /// Each subclass decides what the two parameters mean; for example, ChangeProfileEffect reads
      /// ParamS as a stat code and ParamI as the amount.
      /// </summary>
      public string ParamS;
      public int ParamI;

      public abstract void OnEquip(Hunter hunter);
      public abstract void OnUnequip(Hunter hunter);
      public abstract void OnEquip(Car car);
      public abstract void OnUnequip(Car car);

      public abstract string GetTooltipString();

      protected BaseEffect(int id, string paramS, int paramI)
      {
         ID = id;
         ParamS = paramS;
         ParamI = paramI;
      }

      public virtual int GetCompareValue()
      {
         return 0;
      }

      /// <summary>
      /// The defaults allow every swap, equip and unequip; an override that returns false blocks
      /// that move.
      /// </summary>
      public virtual bool CanSwap(Inventory.Inventory sourceInventory, Inventory.BasicItem sourceItem, Inventory.Inventory targetInventory, Inventory.BasicItem targetItem)
      {
         return true;
      }

      public virtual bool OnCanUnequip(Inventory.Inventory inventory)
      {
         return true;
      }

      public virtual bool OnCanEquip(Inventory.Inventory inventory)
      {
         return true;
      }

      /// <summary>
      /// Maps IDs 1 to 14 to concrete effects and throws ArgumentOutOfRangeException for any other
      /// ID, including zero or a negative value.
      /// </summary>
      public static BaseEffect CreateByID(int id, string paramS, int paramI)
      {
         BaseEffect effect;
         switch (id)
         {
            case 1:
               effect = new ChangeProfileEffect(id, paramS, paramI);
               break;
            case 2:
               effect = new DamageReductionEffect(id, paramS, paramI);
               break;
            case 3:
               effect = new ChangeMovementEffect(id, paramS, paramI);
               break;
            case 4:
               effect = new AmplifyDamageEffect(id, paramS, paramI);
               break;
            case 5:
               effect = new ChangeAllProfileEffect(id, paramS, paramI);
               break;
            case 6:
               effect = new SirenEffect(id, paramS, paramI);
               break;
            case 7:
               effect = new SpaceUpgradeEffect(id, paramS, paramI);
               break;
            case 8:
               effect = new WeakeningStrike(id, paramS, paramI);
               break;
            case 9:
               effect = new CripplingStrike(id, paramS, paramI);
               break;
            case 10:
               effect = new Curse(id, paramS, paramI);
               break;
            case 11:
               effect = new BadCurse(id, paramS, paramI);
               break;
            case 12:
               effect = new EctoFuelMotor(id, paramS, paramI);
               break;
            case 13:
               effect = new NightvisionEffect(id, paramS, paramI);
               break;
            case 14:
               effect = new SlimeEffect(id, paramS, paramI);
               break;
            default:
               throw new ArgumentOutOfRangeException();
         }
         return effect;
      }
   }
}
