/*
 * Car upgrade effect that adds ParamI slots to the global car inventory when equipped on a car,
 * and removes them when unequipped, raising the inventory's change notification each time. Hunter
 * hooks do nothing, and the effect is not reapplied on savegame load. The unequip and swap checks
 * keep an upgrade in the car inventory unless it is exchanged for a bigger one, with size ranked
 * by GetCompareValue.
 */
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SpaceUpgradeEffect : BaseEffect
	{
		public SpaceUpgradeEffect(int id, string paramS, int paramI) : base(id, paramS, paramI)
		{
			ApplyOnSavegameLoad = false;
		}

		/// <summary>
		/// Ranks upgrades in CanSwap by their slot count.
		/// </summary>
		public override int GetCompareValue ()
		{
			return ParamI;
		}

		public override void OnEquip(Management.Hunter hunter)
		{

		}

		public override void OnUnequip(Management.Hunter hunter)
		{
		}

		public override void OnEquip(GameMechanics.Car car)
		{
			GameManager.CarInventory.Slots += ParamI;
			GameManager.CarInventory.Changed();
		}

		public override void OnUnequip(GameMechanics.Car car)
		{
			GameManager.CarInventory.Slots -= ParamI;
			GameManager.CarInventory.Changed();
		}

		public override bool OnCanEquip (Inventory.Inventory inventory)
		{
			return true;
		}

		public override bool OnCanUnequip (Inventory.Inventory inventory)
		{ 
			// An upgrade cannot be unequipped from a car inventory, while any other inventory
			// allows it.
			if (inventory.Type == Inventory.Inventory.InventoryType.Car)
			{
				return false;
			}
			return true;
		}      

		public override bool CanSwap(Inventory.Inventory sourceInventory, BasicItem sourceItem, Inventory.Inventory targetInventory, BasicItem targetItem)
		{
			var sourceEffects = sourceItem.Effects.Where(e => e is SpaceUpgradeEffect).ToList();
			var targetEffects = targetItem.Effects.Where(e => e is SpaceUpgradeEffect).ToList();

			var isSourceUpgrade = sourceEffects.Count > 0;
			var isTargetUpgrade = targetEffects.Count > 0;

			if (isSourceUpgrade || isTargetUpgrade)
			{
				// Here the target item is the upgrade, and a non-upgrade leaves the car in
				// exchange for it; this is allowed only while the current car has no space upgrade
				// yet.
				if (isSourceUpgrade == false && sourceInventory.Type == Inventory.Inventory.InventoryType.Car)
				{
					return !GameManager.CurrentCar.HasSpaceUpgrade();
				}
				else if (isTargetUpgrade == false && isSourceUpgrade)
				{
					return false;
				}
				else if (isTargetUpgrade && isSourceUpgrade == false)
				{
					return false;
				}
				else if (sourceInventory.Type == Inventory.Inventory.InventoryType.Car)
				{
					// Both items are upgrades here, and the one coming into the car must be
					// bigger; for example, a +4 may replace a +2 in the car, but not the reverse.
					return targetEffects [0].GetCompareValue () > sourceEffects [0].GetCompareValue ();
				}
				else if (targetInventory.Type == Inventory.Inventory.InventoryType.Car)
				{
					return sourceEffects [0].GetCompareValue () > targetEffects [0].GetCompareValue ();
				}
			}
			// Reached when neither item is an upgrade, or when both are and neither inventory is a
			// car.
			return true;
		}

		public override string GetTooltipString ()
		{
			Dictionary<string, string> tokens = new Dictionary<string, string> {
				{"[Stat]", "l:AdditionalSlots"},
				{"[BulletText]", "s:BulletText"},
				{"[PermanentEquip]", "l:PermanentUpgradeEquip"},
				{"[Amount]", ParamI.ToString(System.Globalization.CultureInfo.InvariantCulture)},
				{"[HighlightGreen]", "s:HighlightGreen"}
			};

			return "[HighlightGreen][BulletText] [Amount] [Stat]\n[BulletText] [PermanentEquip][-]".FormatEx(tokens, GameManager.DefaultResources);
		}		
	}
}
