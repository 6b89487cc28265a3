/*
 * Describes a ghost special ability as a key, a flag and an amount. It builds tooltip text by
 * filling placeholders through Strings.FormatEx, and localizes the key through
 * GameManager.Localization.
 */
using System;
using System.Collections.Generic;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management
{
    public class GhostSpecialAbility
    {
        public GhostSpecialAbility(string suffix, bool isSuffix, int amount = 0)
        {
            Suffix = suffix;
            IsSuffix = isSuffix;
            Amount = amount;
        }

        public string Suffix;
        public int Amount;
        public bool IsSuffix;

        public string GetTooltipString()
        {
            // Each bracketed placeholder is replaced by its value. An Amount of 0 maps [Value] to
            // an empty string, so no number is shown, and other amounts are formatted
            // culture-independently.
            Dictionary<string, string> tooltip = new Dictionary<string, string>
            {
                { "[Stat]", "l:" + Suffix},
                { "[BulletText]","s:BulletText"},
                { "[Value]", Amount==0?String.Empty:Amount.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                { "[Highlight]","s:HighlightGreen"}
            };
            return Strings.FormatEx("[Highlight][BulletText] [Stat] [Value][-]", tooltip, GameManager.DefaultResources);
        }

        public string GetSuffixString()
        {
            // The localized text is looked up with Suffix as its key, so Suffix must match an
            // entry in the localization table.
            return GameManager.Localization.GetString(Suffix);
        }
    }
}
