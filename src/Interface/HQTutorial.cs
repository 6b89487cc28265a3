/*
 * Runs the four-stage headquarters tutorial. On each frame in which the tutorial panel's close
 * button is inactive and an object tagged "HQ" exists, it advances the shared tutorial step
 * counter. It then moves the pointer arrow from the car to the desk, the gate and the safe,
 * showing a localized panel for each. The fourth stage hides the panel, clears the first-visit
 * flag, lifts the menu block, restores normal time speed and shows the smartphone.
 */
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Inventory;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class HQTutorial : MonoBehaviour
    {
        #region METHODS

        /// <summary>
        /// Looked up in Start from the same GameObject.
        /// </summary>
        private tk2dUIItem uiItem;

        private void Start()
        {
            uiItem = base.GetComponent<tk2dUIItem>();
        }

        private void Update()
        {
            // Returning while the close button is active keeps the step from advancing until the
            // player dismisses the current panel.
            if (GameManager.GuiReference.Tutorial.closeButton.gameObject.activeInHierarchy)
            {
                return;
            }

            GameObject hq = GameObject.FindGameObjectWithTag("HQ");

            if (hq == null)
            {
                return;
            }

            // The step is incremented before the switch, so a counter at 0 shows the desk stage
            // first; values above 4 match no case.
            GameManager.GuiReference.Tutorial.TutorialStep++;

            int tutorialStep = (GameManager.GuiReference.Tutorial.TutorialStep);

            HeadquarterReference hqref = hq.GetComponent<HeadquarterReference>();
            switch (tutorialStep)
            {
                case 1:
                    // Each stage turns off the previous arrow before turning on the next one, so
                    // the arrows advance one at a time.
                    hqref.ArrowCar.SetActive(false);
                    hqref.ArrowDesk.SetActive(true);
                    GameManager.GuiReference.Tutorial.ShowLocalized("HQTutorialHeaderDesk", "HQTutorialContentDesk", true);
                    break;
                case 2:
                    hqref.ArrowDesk.SetActive(false);
                    hqref.ArrowGate.SetActive(true);
                    GameManager.GuiReference.Tutorial.ShowLocalized("HQTutorialHeaderGate", "HQTutorialContentGate", true);
                    break;
                case 3:
                    hqref.ArrowGate.SetActive(false);
                    hqref.ArrowSafe.SetActive(true);
                    GameManager.GuiReference.Tutorial.ShowLocalized("HQTutorialHeaderSafe", "HQTutorialContentSafe", true);
                    break;
                case 4:
                    hqref.ArrowSafe.SetActive(false);
                    GameManager.GuiReference.Tutorial.Hide();
                    GameManager.Statistics.FirstVisitHQ = false;
                    GameManager.RemoveState(GameManager.GameState.BlockOtherMenues);
                    GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
                    GameManager.ToggleSmartphone.Visible = false;
                    GameManager.ToggleSmartphone.Show();
                    GameManager.GuiReference.Tutorial.HQTutorialCallNecessary = true;
                    break;
            }
        }

        #endregion
    }
}
