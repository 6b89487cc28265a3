/*
 * Effect that switches a hunter's night vision flag on when equipped and off when unequipped, with
 * no battle messages and no effect on cars. It is reapplied on savegame load but, unlike the
 * debuffs, is not flagged as a removable debuff.
 */
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using System.Collections.Generic;

namespace Selnotor.Ghostcontrol.Interface {
    public class NightvisionEffect : BaseEffect
    {
        public NightvisionEffect(int id, string paramS, int paramI) : base(id, paramS, paramI)
        {
            ApplyOnSavegameLoad = true;
        }

        public override void OnEquip(Management.Hunter hunter)
        {
            hunter.Profile.NightVision = true;
        }

        public override void OnUnequip(Management.Hunter hunter)
        {
            hunter.Profile.NightVision = false;
        }

        public override void OnEquip(GameMechanics.Car car)
        {
        }

        public override void OnUnequip(GameMechanics.Car car)
        {
        }

		public override string GetTooltipString()
		{
			// The tooltip is a single green bullet line carrying the localized night vision label.
			Dictionary<string, string> tokens = new Dictionary<string, string>
			{
				{"[Stat]", "l:Nightvision"},
				{"[BulletText]", "s:BulletText"},
				{"[HighlightGreen]", "s:HighlightGreen"},
			};

			return "[HighlightGreen][BulletText] [Stat][-]".FormatEx(tokens, GameManager.DefaultResources);
		}
    }
}
