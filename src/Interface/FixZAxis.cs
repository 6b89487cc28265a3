/*
 * Pins the local z to the inspector value Z after each frame's Update calls, leaving x and y
 * untouched.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class FixZAxis : MonoBehaviour 
    {
        public float Z;

        void LateUpdate()
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Z);
        }
    }
}
