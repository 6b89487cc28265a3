/*
 * Debuff effect that takes the WeakeningStrikeDebuffAmount setting off a hunter's current strength
 * on equip and restores it on unequip, with car hooks left empty. If a battle has a current
 * hunter, equipping also adds a red battle-log entry and floating combat text for the weakened
 * debuff. It is a removable debuff reapplied on savegame load.
 */
using System.Linq;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Garvetra.Helper;
using System.Collections.Generic;

namespace Selnotor.Ghostcontrol.Interface {
    public class WeakeningStrike : BaseEffect
    {
		/// <summary>
		/// Read once from settings in the constructor so both hooks use one value; for example, 3
		/// takes strength from 7 to 4 and back again.
		/// </summary>
		private readonly int _amount;

        public WeakeningStrike(int id, string paramS, int paramI) : base(id, paramS, paramI)
        {
            RemoveableDebuff = true;
            ApplyOnSavegameLoad = true;
            _amount = GameManager.Settings.GetInteger("WeakeningStrikeDebuffAmount");
        }

        public override void OnEquip(Management.Hunter hunter)
        {
			hunter.Profile.CurrentStrength -= _amount;
            if (GameManager.BattleManager.CurrentHunter != null) {

				// Logs the last space-separated word of the battle's current hunter's name before
				// the localized debuff text.
				GameManager.BattleLog.Add(GameManager.BattleManager.CurrentHunter.Profile.Name.Split (' ') [GameManager.BattleManager.CurrentHunter.Profile.Name.Split (' ').Count () - 1] +
                    GameManager.Localization.GetString("BattlelogDebuff") + GameManager.Localization.GetString("DebuffWeakened"), Color.red);

                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("DebuffWeakened")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.red, "hunter", 1f);
            }
        }

        public override void OnUnequip(Management.Hunter hunter)
        {
            hunter.Profile.CurrentStrength += _amount;
        }

        public override void OnEquip(GameMechanics.Car car)
        {
        }

        public override void OnUnequip(GameMechanics.Car car)
        {
        }

		public override string GetTooltipString()
		{
			Dictionary<string, string> tokens = new Dictionary<string, string>
			{
				{"[Name]", "l:DebuffWeakened"},
				{"[HighlightRed]", "s:HighlightRed"},
			};

			return "[HighlightRed][Name][-]".FormatEx(tokens, GameManager.DefaultResources);
		}
    }
}
