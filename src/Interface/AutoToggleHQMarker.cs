/*
 * Every frame, shows this marker and enables clicks on it only while its HQID matches the current
 * headquarters.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class AutoToggleHQMarker : MonoBehaviour
    {
        public int HQID;

        void Update()
        {
            collider.enabled = GameManager.CurrentHQID == HQID;
            renderer.enabled = GameManager.CurrentHQID == HQID;
        }
    }
}
