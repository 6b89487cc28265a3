/*
 * Clicking this opens the link given by the localized BuyLink string.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

public class OpenLinkFromSettings : MonoBehaviour
{
	void OnClick()
	{
        Application.OpenURL(GameManager.Localization.GetString("BuyLink"));
	}
}
