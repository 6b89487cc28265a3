/*
 * Handles the Escape key each frame in a fixed order. An open credits screen is closed first;
 * otherwise, once the game has started, Escape toggles the smartphone, and before that it toggles
 * the options window.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface {
    public class ToggleOptions : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameManager.GuiReference.Credits.Main.activeInHierarchy)
                {
                    GameManager.GuiReference.Credits.Hide();
                }
                else
                {
                    // GameStarted decides the target, so after the start Escape never opens
                    // options directly, and before the start it never touches the smartphone.
                    if (GameManager.ContainsState(GameManager.GameState.GameStarted))
                    {
                        if (GameManager.ToggleSmartphone.Visible)
                        {
                            GameManager.ToggleSmartphone.Hide();
                        }
                        else
                        {
                            GameManager.ToggleSmartphone.Show();
                        }
                    }
                    else
                    {
                        if (GameManager.GuiReference.Options.Opened())
                        {
                            GameManager.GuiReference.Options.Hide();
                        }
                        else
                        {
                            GameManager.GuiReference.Options.Show();
                        }
                    }
                }
            }
        }
    }
}
