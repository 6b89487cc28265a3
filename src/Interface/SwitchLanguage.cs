/*
 * When its checkbox fires OnActivate while checked, saves LanguageKey as the global Language
 * setting and shows the language-change warning read from Settings. Unchecking changes nothing.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    [RequireComponent(typeof (UICheckbox))]
    public class SwitchLanguage : MonoBehaviour
    {
        public String LanguageKey;

        private void OnActivate()
        {
            //Switch language if this checkbox is activated
            if (GetComponent<UICheckbox>().isChecked)
            {
                GameManager.Savegames.SetGlobalSingleton("Language",
                    LanguageKey);

                // Only eng, deu and fra have a warning text; any other key is still saved but
                // leaves the warning label unchanged.
                switch (LanguageKey) {
                    case "eng":
                        GameManager.GuiReference.Options.ChangeLanguageWarning.text = GameManager.Settings.GetString("LanguageWarningEnglish");
                        break;
                    case "deu":
                        GameManager.GuiReference.Options.ChangeLanguageWarning.text = GameManager.Settings.GetString("LanguageWarningGerman");
                        break;
                    case "fra":
                        GameManager.GuiReference.Options.ChangeLanguageWarning.text = GameManager.Settings.GetString("LanguageWarningFrench");
                        break;
                }
            }
        }
    }
}
