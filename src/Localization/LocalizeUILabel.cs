#region

using UnityEngine;

#endregion

namespace Selnotor.Ghostcontrol.Localization
{
    /// <summary>
    /// Allows for easy localization of UILabel
    /// No code required. Drop it on an UILabel to localize its text.
    /// </summary>

    [RequireComponent(typeof (UILabel))]
    public class LocalizeUILabel : MonoBehaviour
    {
        public string Key;

        private void Awake()
        {
            // Localizes once in Awake, so later changes to Key do not refresh the text.
            GetComponent<UILabel>().text = Management.GameManager.Localization.GetString(Key);
        }
    }
}
