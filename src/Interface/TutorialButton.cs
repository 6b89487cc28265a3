/*
 * Hides the tutorial's close button on click, hides the tutorial only if it is waiting for a
 * click, then clears that waiting flag.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class TutorialButton : MonoBehaviour
    {
        private void OnClick()
        {
            Management.GameManager.GuiReference.Tutorial.closeButton.gameObject.SetActive(false);

            if (Management.GameManager.TutorialWaitingForClick)
                Management.GameManager.GuiReference.Tutorial.Hide();

            Management.GameManager.TutorialWaitingForClick = false;
        }
    }
}
