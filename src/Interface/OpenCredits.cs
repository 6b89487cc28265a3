/*
 * Opens the credits window on click and hides the objective window. A blocking menu state or a
 * visible game-over window shows a message instead.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenCredits : MonoBehaviour
    {
        public bool OpenFromSplash;
        void OnClick()
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues) || GameManager.GuiReference.GameOver.Main.activeInHierarchy)
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
                return;
            }
            // A phone call or a battle silently stops the credits from opening.
            if (GameManager.ContainsState(GameManager.GameState.PhoneCall)) return;
            if (GameManager.ContainsState(GameManager.GameState.Battle)) return;

            GameManager.GuiReference.Objective.Hide();
            GameManager.GuiReference.Credits.Show(OpenFromSplash);
        }
    }
}
