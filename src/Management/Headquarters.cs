/*
 * Declares an empty Headquarters component with no fields or behaviour.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Helper;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
   public class Headquarters : MonoBehaviour
   {    
   }
}
