/*
 * On click, hides the objective window and shows the quit dialog; while BlockOtherMenues is set,
 * it shows the localized SCTBlockedWindow message instead.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class ShowQuitDlg : MonoBehaviour
{
    private void OnClick()
    {
        if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
        {
            GameManager.ScrollingCombatText.HUDText(
            GameManager.Localization.GetString("SCTBlockedWindow"),
            Color.white, 0.5f);
            return;
        }

        GameManager.GuiReference.Objective.Hide();
        GameManager.GuiReference.Quit.Show();
    }
}
