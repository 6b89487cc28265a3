/*
 * Shows the hunter tooltip for one of the three hunter slots on the equipment window while
 * hovered, and clears it when the pointer leaves. Index, set per slot, picks which hunter is
 * shown.
 */
using System;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class EquipScreenHunterTooltip : MonoBehaviour
    {
        public int Index;

        void OnTooltip(bool show)
        {
            if (!show)
            {
                UITooltip.ShowText(null, "nothing");
            }
            else
            {
                switch (Index)
                {
                    case 1:
                        UITooltip.ShowText(TooltipReference.GetHunterToolTip(GameManager.GuiReference.EquipmentWindow.Hunter1.ReferencedHunter), "hunter");
                        break;
                    case 2:
                        UITooltip.ShowText(TooltipReference.GetHunterToolTip(GameManager.GuiReference.EquipmentWindow.Hunter2.ReferencedHunter), "hunter");
                        break;
                    case 3:
                        UITooltip.ShowText(TooltipReference.GetHunterToolTip(GameManager.GuiReference.EquipmentWindow.Hunter3.ReferencedHunter), "hunter");
                        break;
                    // Index must be 1, 2 or 3; any other value throws on hover. Hiding still works
                    // because the show=false branch never reads Index.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
