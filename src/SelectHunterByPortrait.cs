/*
 * Handles clicks on a hunter portrait in battle; clicks in the HQ scene do nothing. A click on
 * another hunter's portrait selects that hunter. A click on the already selected hunter opens its
 * inventory window, except in the tutorial level, where it just selects that hunter again.
 */
using UnityEngine;

public class SelectHunterByPortrait : MonoBehaviour
{

	public int HunterIndex;

	public void OnClick()
	{
		if (Selnotor.Ghostcontrol.Management.GameManager.SceneManager.CurrentScene == Selnotor.Ghostcontrol.Management.SceneManager.Scene.HQ)
			return;

		// open inventory if hunter was clicked again
		if (Selnotor.Ghostcontrol.Management.GameManager.BattleManager.CurrentHunter.Index == HunterIndex && Selnotor.Ghostcontrol.Management.GameManager.BattleManager.tutorialLevel == false) {
			// The inventory window component sits on the main panel of the selected hunter's GUI,
			// and its Hunter is set before the window opens.
			Selnotor.Ghostcontrol.Management.HunterGUI gui = Selnotor.Ghostcontrol.Management.GameManager.GuiReference.Team.HunterGUIByIndex(Selnotor.Ghostcontrol.Management.GameManager.BattleManager.CurrentHunter.Index);
			Selnotor.Ghostcontrol.Interface.OpenHunterBySlotInBattle window = gui.MainPanel.GetComponent<Selnotor.Ghostcontrol.Interface.OpenHunterBySlotInBattle>();
			window.Hunter = Selnotor.Ghostcontrol.Management.GameManager.BattleManager.CurrentHunter;
			window.OpenHunterInventory();
		} else {
			Selnotor.Ghostcontrol.Management.GameManager.BattleManager.SelectHunter(HunterIndex);
		}
	}
}
