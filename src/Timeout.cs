/*
 * Quits the application when this object is clicked.
 */
using UnityEngine;

public class CloseTimeout : MonoBehaviour
{
    #region Funktionen

    #region NGUI

    private void OnClick()
    {
        Application.Quit();
    }

    #endregion

    #endregion
}
