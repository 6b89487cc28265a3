/*
 * On click, closes the quit dialog, re-enables the time-frame controls and sets the game speed
 * back to normal.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class HideQuitDlg : MonoBehaviour
{
    private void OnClick()
    {
        GameManager.GuiReference.Quit.Hide();
        GameManager.GuiReference.MainGui.TimeFrame.EnableControls();
        GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
    }
}
