/*
 * Holds a slot's background sprite, icon sprite and tooltip reference. The constructor copies all
 * three references from another instance, so both share the same objects.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class ItemSlotReference : MonoBehaviour
    {
        public ItemSlotReference(ItemSlotReference copyFrom)
        {
            Background = copyFrom.Background;
            Icon = copyFrom.Icon;
            TooltipReference = copyFrom.TooltipReference;
        }
        
        public UISprite Background;
        public UISprite Icon;
        public TooltipReference TooltipReference;
    }
}
