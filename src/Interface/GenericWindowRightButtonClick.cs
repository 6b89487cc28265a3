/*
 * On click, calls the right-button callback held in the assigned window's data, passing the window
 * itself.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
namespace Selnotor.Ghostcontrol.Interface
{
    public class GenericWindowRightButtonClick : MonoBehaviour
    {
        public MessageWindow Window;

        void OnClick()
        {
            Window.windowData.OnRightButtonClick(Window);

        }

    }
}
