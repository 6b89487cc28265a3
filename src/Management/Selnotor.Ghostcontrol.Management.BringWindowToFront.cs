/*
 * When clicked, looks for the enclosing HunterInventoryGUIReference window and, if one is found,
 * brings that window's game object to the front.
 */
using UnityEngine;

using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management
{
    public class BringWindowToFront : MonoBehaviour
    {            
        private void OnClick()
        {
            Interface.HunterInventoryGUIReference craftingWindow = GameObjectHelper.GetComponentInParents<Interface.HunterInventoryGUIReference>(gameObject);
            if (craftingWindow != null)
            {
                GameManager.GuiReference.HunterInventories.BringToFront(craftingWindow.gameObject);
            }
        }
    }
}
