/*
 * On click, sets the GUI root's manual height to one of three fixed presets and moves the options
 * scaling slider to the matching value.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class SwitchScaling : MonoBehaviour
    {
        #region Nested Types

        public enum Scaling
        {
            Scale1on1,
            Scale2on1,
            Scale3on1
        }

        #endregion

        #region Fields

        public Scaling Mode;

        #endregion

        #region Methods

        public void OnClick()
        {
            var uiRoot = GameObject.FindGameObjectWithTag("GUIRoot").GetComponent<UIRoot>();

            // This uses the same formula as ScalingChanged, with presets mapping to slider values
            // 0, 2/3 and 1. At 900 pixels, steps is 675, so the heights are 900, 450 and 225.
            var steps = Screen.height - Screen.height / 4;
            var scale = 0.0f;
            switch (Mode)
            {
                case Scaling.Scale1on1:
                    scale = 0.0f;
                    break;
                case Scaling.Scale2on1:
                    scale = 2.0f/3.0f;
                    break;

                case Scaling.Scale3on1:
                    scale = 1.0f;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            uiRoot.manualHeight = Mathf.RoundToInt(Screen.height - (steps * scale));

            GameManager.GuiReference.Options.Scaling.sliderValue = scale;
        }

        #endregion
    }
}
