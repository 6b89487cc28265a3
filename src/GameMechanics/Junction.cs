/*
 * Scene marker that lists neighbouring junctions and shows a "Junction" gizmo icon at its position
 * in the editor.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class Junction : MonoBehaviour
    {
        public Junction[] Neighbours;

        private void OnDrawGizmos()
        {
            Gizmos.DrawIcon(gameObject.transform.position, "Junction");
        }
    }
}
