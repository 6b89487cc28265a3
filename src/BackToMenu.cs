/*
 * Clicking this resets the game through GameManager.ResetGame.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class BackToMenu : MonoBehaviour
{
    void OnClick()
    {
        GameManager.ResetGame();
    }
}
