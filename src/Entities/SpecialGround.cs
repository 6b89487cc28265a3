/*
 * Marks an object with a ground type, either none or electrified.
 */
using UnityEngine;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Entities
{
    public class SpecialGround : MonoBehaviour
    {
        public enum GroundType { None, electrified }

        public GroundType Ground; 
    }
}
