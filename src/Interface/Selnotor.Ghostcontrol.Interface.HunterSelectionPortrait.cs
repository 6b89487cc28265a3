using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    // one of the eight portraits of the hunter selection (1 to 8)
    public class HunterSelectionPortrait : MonoBehaviour
    {
        public int Portrait;

        /// <summary>
        /// Passes this object's portrait number, set per portrait, to the selection.
        /// </summary>
        private void OnClick()
        {
            GameManager.GuiReference.HunterSelection.SelectPortrait(Portrait);
        }
    }
}
