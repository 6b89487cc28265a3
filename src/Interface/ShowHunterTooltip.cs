/*
 * Shows a hunter tooltip on hover and clears it when the hover ends. On a battle portrait that
 * carries OpenHunterBySlotInBattle, the hunter comes from the battle list by slot index. Otherwise
 * the nearest HunterInventoryGUIReference up the parent chain supplies it.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
	public class ShowHunterTooltip : MonoBehaviour
	{
		private void OnTooltip(bool show)
		{
			if (show == false) {
				UITooltip.ShowText(null, "nothing");
				return;
			}

			OpenHunterBySlotInBattle qu = GetComponent<OpenHunterBySlotInBattle>();

			if (qu != null)
			{
				// This guards the list access: with 2 hunters only indices 0 and 1 pass, so an
				// empty slot shows nothing.
				if (GameManager.BattleManager.Hunters.Count - 1 >= qu.HunterIndex)
				{
					// The shared limiter shows the inventory click hint at most once every 10
					// seconds across all portraits.
					if (Time.time > GameManager.BattleManager.OpenInventoryMessageLimiter){
						GameManager.BattleManager.OpenInventoryMessageLimiter = Time.time + 10.0f;
						GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("PortraitInventoryClick"), Color.white, 0.5f);}
					
					UITooltip.ShowText(TooltipReference.GetHunterToolTip(GameManager.BattleManager.Hunters[qu.HunterIndex]), "hunter");
				}
				// Portraits never fall through to the parent lookup, even for an empty slot.
				return;
			}

			HunterInventoryGUIReference hi = Garvetra.Helper.GameObjectHelper.GetComponentInParents<HunterInventoryGUIReference>(gameObject);
			UITooltip.ShowText(TooltipReference.GetHunterToolTip(hi.ReferencedHunter), "hunter");
		}
	}
}
