/*
 * Clicking this hides the demo-ended window and shows the serial number window.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class OpenSerialDlg : MonoBehaviour
{	
	void OnClick()
	{
	    GameManager.GuiReference.DemoEnded.Hide();
        GameManager.GuiReference.SerialNumber.Show();
	}
}
