/*
 * Holds GameObject prefab references that are set in the Unity inspector: traps and effects,
 * team-management slots, a tutorial field marker and one story controller per city. It has no
 * logic of its own.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class PrefabManager : MonoBehaviour
    {
        public GameObject GenericTrap;
        public GameObject Debris;
        public GameObject Collapsing;
        public GameObject Trash;
        public GameObject Puddle;
        public GameObject Beam;
        public GameObject Blip;
        public GameObject HQHunter;
        public GameObject Teleport;
        public GameObject Exit;
        public GameObject Electrified;
        public GameObject damagedInventory;
        public GameObject TeamManagementActiveTeamSlot;
        public GameObject TeamManagementMarketSlot;

        public GameObject BattleTutorial1FieldMarker;
        public GameObject StoryControllerLondon;
        public GameObject StoryControllerCologne;
        public GameObject StoryControllerSanFrancisco;
    }
}
