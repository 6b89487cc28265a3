/*
 * Opens the HQ equipment screen when its tk2d UI item is clicked, unless BlockOtherMenues is set
 * or a store screen is already open. Opening adds the StoreOpened state, which stops this handler
 * and the team handler from opening a second screen while that state remains. The first time the
 * screen opens, tracked by Statistics.TutorialCar, the car tutorial is shown with the Tutor figure
 * in place of GeistTutor.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;


namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenHQEquipment : MonoBehaviour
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

        //Open equipment menu
        void Clicked(tk2dUIItem clickedUIItem)
        {

            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }

            if (!GameManager.ContainsState(GameManager.GameState.StoreOpened))
            { 
                GameManager.GuiReference.HQ.EquipmentManagement.Show();
                GameManager.AddState(GameManager.GameState.StoreOpened);
                GameManager.PlayGUIClick();

                if (!GameManager.Statistics.TutorialCar)
                {
                    GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(true);
                    GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(false);
                    GameManager.GuiReference.Tutorial.ShowLocalized("HQTutorialCarHeader", "HQTutorialCar", true);
                    GameManager.TutorialWaitingForClick = true;
                    // The flag is set after the tutorial is shown, so later openings skip the
                    // tutorial while the flag stays true.
                    GameManager.Statistics.TutorialCar = true;
                }
            }

        }

        #endregion
    }
}
