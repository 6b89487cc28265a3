/*
 * Moves this object upward at Speed units per second, independent of frame rate.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class ScrollCredits : MonoBehaviour
    {
        public float Speed;
        void Update()
        {
            transform.localPosition += Vector3.up*Speed*Time.deltaTime;
        }
    }
}
