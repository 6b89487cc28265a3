/*
 * Inventory item that stands for a hunter; assigning ReferencedHunter also sets the item's sprite
 * name to the hunter's portrait index.
 */
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Inventory
{
    public class HunterItem : BasicItem
    {
        public HunterItem()
        {
        }

        private Hunter _referencedHunter;

        public Hunter ReferencedHunter
        {
            get
            {
                return _referencedHunter;
            }

            set
            {
                _referencedHunter = value;
                // Assigning null clears the reference but leaves the previous sprite name in
                // place.
                if (_referencedHunter != null) {
                    SpriteName = _referencedHunter.Profile.PortraitIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

            }
        }
    }
}
