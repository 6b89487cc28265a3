/*
 * Opens the ecto tank menu when its tk2d UI item is clicked and sets StoreOpened, so the HQ gate
 * and the other HQ menus ignore clicks until CloseHQMenu clears it.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;


namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenEctotank : MonoBehaviour
    {
        tk2dUIItem _uiItem;

        void Start()
        {
            _uiItem = GetComponent<tk2dUIItem>();
            _uiItem.OnClickUIItem += Clicked;
        }

        //Open the ecto tank menu
        void Clicked(tk2dUIItem clickedUIItem)
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }

            // While another store or menu is open, the click does nothing.
            if (!GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                GameManager.GuiReference.Ectotank.Show();
                GameManager.AddState(GameManager.GameState.StoreOpened);
                GameManager.PlayGUIClick();
            }
        }
    }
}
