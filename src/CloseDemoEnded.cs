/*
 * Clicking this hides the demo-ended window.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class CloseDemoEnded : MonoBehaviour
{
    void OnClick()
    {
        GameManager.GuiReference.DemoEnded.Hide();
    }
}
