/*
 * Draws each non-null edge of the city pathfinding graph as a scene-view gizmo line between the
 * positions of its two vertex objects, coloured by the edge's data. When drawing an edge throws,
 * the names of whichever endpoint objects exist are logged.
 */
using System;
using System.Linq;

using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;

using Garvetra.Helper;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Demo
{
    public class GizmosCityPathfinding : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            foreach (var edge in GameManager.CityPathfinding.Graph.GetEdges().Where(edge => edge != null))
            {
                try
                {
                    Gizmos.color = edge.Data;
                    Gizmos.DrawLine(edge.BaseVertex.data.transform.position, edge.TargetVertex.data.transform.position);
                }
                catch (Exception)
                {
                    if (edge.BaseVertex.data != null)
                        Debug.LogError("Problem with connection from " + edge.BaseVertex.data.name);
                    if (edge.TargetVertex.data != null)
                        Debug.LogError("Problem with connection to " + edge.TargetVertex.data.name);
                    // Rethrowing keeps the original exception and ends drawing for this gizmo
                    // pass, so later edges are not drawn.
                    throw;
                }
            }
        }
    }
}
