/*
 * Holds scene references for the headquarter. On Start it deactivates every storage set and ghost
 * storage set object, then notifies the game manager that the headquarter changed. Both arrays
 * must be non-null because DisableAll iterates them directly.
 */
using Selnotor.Ghostcontrol.Management;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Entities
{
    public class HeadquarterReference : MonoBehaviour
    {
        public GameObject[] StorageSets;

        public GameObject[] GhostStorageSets;

        public GameObject ArrowCar;

        public GameObject ArrowEctoTank;

        public GameObject ArrowSafe;

        public GameObject ArrowDesk;

        public GameObject ArrowGate;

        public void Start()
        {
            DisableAll();
            GameManager.OnHeadquarterChanged();
        }

        public void DisableAll()
        {
            foreach (var go in StorageSets)
            {
                go.SetActive(false);
            }

            foreach (var go in GhostStorageSets)
            {
                go.SetActive(false);
            }
        }

    }
}
