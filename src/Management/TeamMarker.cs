using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// The team's car on the city map (MarkerManager's Team): the tweens of CityPathfinding move it along the route
    /// and tell it when it has reached a junction or the end of the route.
    /// </summary>
    public class TeamMarker : MonoBehaviour
    {
        /// <summary>
        /// Nothing in this class calls these; the tweens reach them by name, so renaming one breaks
        /// the callback without a compile error.
        /// </summary>
        private void PositionUpdate(Vector3 position)
        {
            transform.position = position;
        }

        private void NodeDone()
        {
            GameManager.CityPathfinding.iTweenNodeDone();
        }

        private void PathDone()
        {
            GameManager.CityPathfinding.iTweenPathDone();
        }
    }
}
