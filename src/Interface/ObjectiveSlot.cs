/*
 * Drives one entry in the objective list, which can be hidden, shown with a placeholder, revealed
 * with its localized text, or ticked. Done reveals the entry and then arms the shared Objective
 * window's ShowOnNextCall flag with the label the entry had before. The next RevealTarget on an
 * entry with a checkmark uses that flag, and pops up the window only when the remembered label is
 * non-empty and differs from the newly revealed one.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
namespace Selnotor.Ghostcontrol.Interface
{
    public class ObjectiveSlot : MonoBehaviour
    {
        public UILabel DisplayLabel;
        public UISprite Checkmark;
        public GameObject Main;
        public String LocalizeID;

        public void RevealTarget()
        {
            DisplayLabel.text = GameManager.Localization.GetString(LocalizeID);

            // The flag is consumed here whether or not the window is shown, so one Done allows at
            // most one popup.
            if (Checkmark != null && GameManager.GuiReference.Objective.ShowOnNextCall) {
                GameManager.GuiReference.Objective.ShowOnNextCall = false;
                GameManager.GuiReference.Objective.nextLabel = DisplayLabel.text;
                if (!GameManager.GuiReference.Objective.currentLabel.Equals("") && !GameManager.GuiReference.Objective.currentLabel.Equals(GameManager.GuiReference.Objective.nextLabel))
                {
                    GameManager.GuiReference.Objective.Show();
                }
            }
        }

        public void Show()
        {
            Main.SetActive(true);
            if (Checkmark != null)
            {
                Checkmark.gameObject.SetActive(false);
            }
            DisplayLabel.text = "???????";
        }

        public void Reached()
        {
            if (Checkmark != null)
            {
                Checkmark.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            Main.SetActive(false);
        }

        public void Done()
        {
            // The label is captured here because Show replaces it with the placeholder.
            var oldLabel = DisplayLabel.text;
            Show();
            RevealTarget();
            if (Checkmark != null)
            {
                GameManager.GuiReference.Objective.ShowOnNextCall = true;
                GameManager.GuiReference.Objective.currentLabel = oldLabel;
                Checkmark.gameObject.SetActive(true);
            }
        }
    }
}
