/*
 * Button handler that closes the assigned MessageWindow through the static MessageWindow.DoClose.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class GenericWindowClose : MonoBehaviour
    {
        public MessageWindow Window;

        void OnClick()
        {
            MessageWindow.DoClose(Window);
        }
    }
}
