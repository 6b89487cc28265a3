/*
 * Shows the tooltip for the manager's current car while hovered, and clears the tooltip with null
 * text when the hover ends.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class ShowCarTooltip : MonoBehaviour
	{
		private void OnTooltip(bool show)
		{
			if (show == false)
			{
				UITooltip.ShowText(null, "nothing");
				return;
			}

			UITooltip.ShowText(TooltipReference.GetCarTooltip(Management.GameManager.CurrentCar), "car");
		}
	}
}
