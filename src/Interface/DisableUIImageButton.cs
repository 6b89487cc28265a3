/*
 * Disables the UIImageButton on the same object in Awake, if one is present.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class DisableUIImageButton : MonoBehaviour
    {
        private void Awake()
        {
            var button = GetComponent<UIImageButton>();
            if (button != null)
            {
                button.isEnabled = false;
            }
        }
    }
}
