using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    // the button of the objective window: hides it and lets the time run again
    public class CloseObjective : MonoBehaviour
    {
        /// <summary>
        /// NGUI sends OnClick to this component. It only hides the objective window.
        /// </summary>
        private void OnClick()
        {
            GameManager.GuiReference.Objective.Hide();
        }
    }
}
