/*
 * Debuff effect that lowers a hunter's current strength by the CripplingStrikeDebuffAmount setting
 * on equip and adds the same amount back on unequip; car hooks do nothing. When a battle has a
 * current hunter, equipping also logs the crippled debuff in red and shows it as floating combat
 * text. GetTooltipString returns the localized debuff name wrapped in the red highlight token.
 */
using System.Linq;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using System.Collections.Generic;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Interface {
    public class CripplingStrike : BaseEffect
    {
		/// <summary>
		/// Captured once at construction, so equip and unequip always shift strength by the same
		/// number.
		/// </summary>
		private readonly int _amount;

        public CripplingStrike(int id, string paramS, int paramI) : base(id, paramS, paramI)
        {
            RemoveableDebuff = true;
            ApplyOnSavegameLoad = true;
            _amount = GameManager.Settings.GetInteger("CripplingStrikeDebuffAmount");
        }

        public override void OnEquip(Management.Hunter hunter)
        {
			hunter.Profile.CurrentStrength -= _amount;
            if (GameManager.BattleManager.CurrentHunter != null)
            {

                // Uses the last space-separated word of the current battle hunter's name, and a
                // name without spaces is used whole.
                GameManager.BattleLog.Add(GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ')[GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ').Count() - 1] +
                                          GameManager.Localization.GetString("BattlelogDebuff") + GameManager.Localization.GetString("DebuffCrippled"), Color.red);

                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("DebuffCrippled")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.red, "hunter", 1f);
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
				{"[Name]", "l:DebuffCrippled"},
				{"[HighlightRed]", "s:HighlightRed"},
			};

			return "[HighlightRed][Name][-]".FormatEx(tokens, GameManager.DefaultResources);
		}
    }
}
