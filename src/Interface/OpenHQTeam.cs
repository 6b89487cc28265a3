/*
 * Opens the HQ team management screen when its tk2d UI item is clicked, and changes the cursor
 * while the pointer hovers over it. Clicks and hover-enter do nothing while BlockOtherMenues is
 * set or a StoreOpened screen is open. Opening the screen adds StoreOpened itself, so further
 * clicks on this button or the equipment button are ignored while that state remains.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;


namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenHQTeam : MonoBehaviour
    {
        #region Fields

        tk2dUIItem _uiItem;

        #endregion

        #region Methods

        //Assigns delegate to clicked method
        void Start()
        {
            _uiItem = GetComponent<tk2dUIItem>();
            _uiItem.OnClickUIItem += Clicked;
        }

        //Open team management screen
        void Clicked(tk2dUIItem clickedUIItem)
        {

            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }

            if (!GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                GameManager.GuiReference.HQ.TeamManagement.Show();
                GameManager.AddState(GameManager.GameState.StoreOpened);

                GameManager.PlayGUIClick();
            }
        }

        void OnMouseEnter()
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }

            if (!GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                GameManager.CursorManager.ChangeCursor(CursorType.Stats, APVariation.None);
            }
        }

        void OnMouseExit()
        {
            // Leaving resets the cursor even when a store is open, but not while BlockOtherMenues
            // is set, so a cursor changed before the block began stays as it is.
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }
            GameManager.CursorManager.ResetToDefault();
        }


        #endregion
    }
}
