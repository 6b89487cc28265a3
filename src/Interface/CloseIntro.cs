/*
 * Hides the intro window in any frame where Space is pressed or the left mouse button goes down.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CloseIntro : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                GameManager.GuiReference.Intro.Hide();
            }
        }
    }
}
