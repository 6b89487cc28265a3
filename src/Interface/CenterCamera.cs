using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    /// <summary>
    /// Sits on the main camera: centres the view on the team on the city map, or on the entrance of the level.
    /// </summary>
    public class CenterCamera : MonoBehaviour
    {
        /// <summary>
        /// On the city scene the view centres on the team marker, otherwise on the level entry
        /// field. The z value is kept so the camera stays at its depth.
        /// </summary>
        public void CenterNow()
        {
            Vector3 target = GameManager.SceneManager.CurrentScene == Management.SceneManager.CurrentCityScene
                ? GameManager.MarkerManager.GetMarker().Team.transform.position
                : GameManager.Pathfinding.FieldToPosition(GameManager.Level.Entry);
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }
}
