/*
 * Hides the serial number dialog through the shared GUI reference when this object is clicked.
 */
using UnityEngine;

public class CloseSerialDlg : MonoBehaviour
{
    #region Funktionen

    #region NGUI

    private void OnClick()
    {
		Selnotor.Ghostcontrol.Management.GameManager.GuiReference.SerialNumber.Hide();
    }

    #endregion

    #endregion
}
