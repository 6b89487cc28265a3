/*
 * When clicked, finds the enclosing HunterInventoryGUIReference window, removes it from the
 * open-window registry, and then destroys that window's game object.
 */
using UnityEngine;

using Garvetra.Helper;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CloseHunterInventory : MonoBehaviour
    {            
        private void OnClick()
        {
            HunterInventoryGUIReference referencedInventory = GameObjectHelper.GetComponentInParents<HunterInventoryGUIReference>(gameObject);
            GameManager.GuiReference.HunterInventories.RemoveWindow(referencedInventory.gameObject);
            Destroy(referencedInventory.gameObject);
        }
    }
}
