/*
 * Hides the HQ menu that Closes names, then clears StoreOpened so the gate and the other HQ menus
 * react to clicks again, and plays the click.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;


namespace Selnotor.Ghostcontrol.Interface
{
    // the close button of a menu opened in the HQ (OpenHQTeam, OpenHQEquipment, OpenEctotank)
    public class CloseHQMenu : MonoBehaviour
    {
        public enum Menu
        {
            Team,
            Equipment,
            Ectotank
        }

        /// <summary>
        /// Set per button; each of the three values hides one panel.
        /// </summary>
        public Menu Closes;

        void OnClick()
        {
            switch (Closes)
            {
                case Menu.Team:
                    GameManager.GuiReference.HQ.TeamManagement.Hide();
                    break;
                case Menu.Equipment:
                    GameManager.GuiReference.HQ.EquipmentManagement.Hide();
                    break;
                case Menu.Ectotank:
                    GameManager.GuiReference.Ectotank.Hide();
                    break;
            }
            GameManager.RemoveState(GameManager.GameState.StoreOpened);
            GameManager.PlayGUIClick();
        }
    }
}
