/*
 * On click, calls the left-button callback held in the assigned window's data, passing the window
 * itself.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class GenericWindowLeftButtonClick : MonoBehaviour
    {
        public MessageWindow Window;

        void OnClick()
        {
            Window.windowData.OnLeftButtonClick(Window);
        }
    }
}
