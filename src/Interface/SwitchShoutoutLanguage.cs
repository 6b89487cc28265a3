using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    [RequireComponent(typeof(UICheckbox))]
    public class SwitchShoutoutLanguage : MonoBehaviour
    {
        public string LanguageKey;

        void OnActivate()
        {
            // Only the checked box applies. The key is both saved and applied to the live
            // localization.
            if (GetComponent<UICheckbox>().isChecked)
            {
                GameManager.Savegames.SetGlobalSingleton("ShoutoutLanguage", LanguageKey);
                GameManager.Localization.CurrentShoutoutLanguage = LanguageKey;
            }
        }

    }
}
