/*
 * Holds inspector-assigned references to a store slot's icon, main text, price label and
 * background sprite; it has no behaviour.
 */
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class EquipStoreSlotReference : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel MainText;
        public UILabel Price;
        public UISprite Background;
    }
}
