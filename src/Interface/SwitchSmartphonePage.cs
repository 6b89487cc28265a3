/*
 * Switches the smartphone to the page set in the inspector on click, passing true.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SwitchSmartphonePage : MonoBehaviour
	{
		public Management.Smartphone.SmartphonePage Page;

		private void OnClick()
		{
			Management.GameManager.GuiReference.MainGui.Smartphone.SwitchPage(Page, true);
		}
	}
}
