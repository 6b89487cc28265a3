/*
 * Shows the finance tooltip in the "finance" style while hovered, and clears it with the "nothing"
 * style when the pointer leaves.
 */
using Selnotor.Ghostcontrol.Interface;
using UnityEngine;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    public class FinanceTooltip : MonoBehaviour
    {
        void OnTooltip(bool show)
        {
            if (!show)
            {
                UITooltip.ShowText(null, "nothing");
            }
            else
            {
                UITooltip.ShowText(TooltipReference.GetFinanceTooltip(),"finance");
            }
        }
    }
}
