/*
 * Holds the traps in play and offers a ghost to each in turn until one catches it.
 */
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Helper;
using UnityEngine;
using Selnotor.Ghostcontrol.Inventory;

namespace Selnotor.Ghostcontrol.Management
{
    public class TrapList : List<BasicTrap>
    {
        public bool TryTrapCurrentGhost(BasicGhost currentGhost)
        {
            BasicTrap t;
            // Walks from the last trap to the first, so later-added traps try first; an empty list
            // returns false.
            for (int i = Count - 1; i >= 0; i--)
            {
                t = this[i];
                if (t.TryTrapCurrentGhost(currentGhost, false))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
