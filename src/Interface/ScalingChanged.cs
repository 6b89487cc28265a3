/*
 * Maps a scaling slider value from 0 to 1 onto the GUI root's manual height.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class ScalingChanged : MonoBehaviour
    {
        public void OnSliderChange (float val)
        {
            var uiRoot = GameObject.FindGameObjectWithTag("GUIRoot").GetComponent<UIRoot>();
            // Integer maths gives three quarters of the screen height. For example, at 800 pixels
            // steps is 600, so val 0 gives height 800 and val 1 gives 200.
            var steps = Screen.height - Screen.height / 4;
            GameManager.GuiReference.Options.Scaling.numberOfSteps = steps;
            uiRoot.manualHeight = Mathf.RoundToInt(Screen.height - (steps * val));
        }
    }

}
