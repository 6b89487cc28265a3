using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    /**
     * Sits on a slot of the team management: the hire or fire button and the "sure?" that asks before it acts.
     */
    public class ManagementSlot : MonoBehaviour
    {
        /// <summary>
        /// Only holds the two objects; it has no behaviour of its own.
        /// </summary>
        public GameObject Button;
        public GameObject Sure;
    }
}
