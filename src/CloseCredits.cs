/*
 * Each frame, Space or a left click hides the credits window.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class CloseCredits : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            GameManager.GuiReference.Credits.Hide();
        }
    }
}
