/*
 * Aborts the current city route on click and hides both the stop and nitro signs.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class StopSign : MonoBehaviour
	{
		private void OnClick()
		{
			Management.GameManager.CityPathfinding.Abort();

			Management.GameManager.GuiReference.StopSign.SetActive(false);
			Management.GameManager.GuiReference.NitroSign.SetActive(false);
		}
	}
}
