using UnityEngine;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Entities
{
    public class SpecialGround : MonoBehaviour
    {
        public GroundType Ground; 
    }
}
