/*
 * On click, closes the headquarters purchase window without buying anything.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class HidePurchaseHQ : MonoBehaviour
    {
        private void OnClick()
        {
            GameManager.GuiReference.PurchaseHQ.Hide();
        }
    }
}
