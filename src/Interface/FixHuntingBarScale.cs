/*
 * Every frame, forces this object's local scale back to one and its local z to zero, keeping x and
 * y.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class FixHuntingBarScale : MonoBehaviour
    {
        void Update()
        {
            transform.localScale = Vector3.one;

            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        }
    }
}
