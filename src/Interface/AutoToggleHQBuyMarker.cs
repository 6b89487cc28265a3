/*
 * Every frame, shows this headquarters' purchase marker and makes it clickable only while the game
 * is in ActivatePhase and this HQ is not the current one.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class AutoToggleHQBuyMarker : MonoBehaviour
    {
        public GameManager.GamePhase ActivatePhase;

        public int HQID;

        void Update()
        {
            // Collider and renderer use the same test, so the marker is never visible without
            // being clickable, or clickable without being visible.
            collider.enabled = GameManager.CurrentHQID != HQID &&
                              GameManager.Phase == ActivatePhase;
            renderer.enabled = GameManager.CurrentHQID != HQID &&
                               GameManager.Phase == ActivatePhase;
        }
    }
}
