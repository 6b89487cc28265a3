using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    /**
     * Sits on each button of the hunting bar and tells the bar which button was clicked.
     */
    public class HuntingBarButton : MonoBehaviour
    {
        public HuntingBar.Button Button;

        /// <summary>
        /// Called by name as a UI message on click; passes this object's button to the bar.
        /// </summary>
        private void OnClick()
        {
            GameManager.GuiReference.BattleGui.HuntingBar.Click(Button);
        }
    }
}
