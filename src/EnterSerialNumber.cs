/*
 * Handles the click that submits a serial number. The typed text is checked first. On success it
 * is stored through GameManager, the serial and demo-ended screens close, the splash screen
 * rechecks its state and online updates start. On failure an error label appears.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using UnityEngine;

public class EnterSerialNumber : MonoBehaviour 
{
	public UIInput input;
	
	void OnClick()
	{
		var ssb = new Garvetra.Core.Serial("Selnotor");

	    string serial = input.text;
	    var split = serial.Split('-');
        // Only the first three dash-separated groups are checked, so "AB-CD-EF-GH" is checked as
        // "AB-CD-EF". The full typed text is what gets stored.
        if (split.Length > 3)
        {
           serial = split[0] + "-" + split[1] + "-" + split[2];
        }

        if(ssb.Check(serial))
        {
            /* The serial number is TRUE */
            GameManager.EnterSerial(input.text);

            GameManager.GuiReference.SerialNumber.Hide();
            GameManager.GuiReference.DemoEnded.Hide();
            GameManager.GuiReference.SplashScreen.checkState();

	        OnlineUpdateManager.Instance.UpdateRoutine = true;
	    }
        else
        {
            GameManager.GuiReference.SerialNumber.ErrorLabel.gameObject.SetActive(true);
        }
    }
}
