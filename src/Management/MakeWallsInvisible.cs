using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// The wall toggle button (GuiReference.WallToggleButton): a click switches the walls of the level from normal
    /// (only those in front of the hovered field fade, see FieldSelector) to transparent, to invisible and back.
    /// </summary>
    public class MakeWallsInvisible : MonoBehaviour
    {
        private static readonly string[] WallNames =
        {
            "WallN", "WallE", "WallS", "WallW", "DoorWallN", "DoorWallE", "DoorWallS", "DoorWallW"
        };

        public List<GameObject> Walls = new List<GameObject>();
        public Wall currentState = Wall.None;

        /// <summary>
        /// Collects the walls of the level just loaded and shows them normally.
        /// </summary>
        public void UpdateList()
        {
            // Inactive children are included, so walls hidden now are still collected. Sprites
            // tagged CubicleWall are left out. This must run after each level load.
            Walls = GameManager.Level.GetComponentsInChildren<tk2dSprite>(true)
                .Where(s => WallNames.Contains(s.name) && s.tag != "CubicleWall")
                .Select(s => s.gameObject)
                .ToList();
            currentState = Wall.None;
            Apply();
        }

        private void OnClick()
        {
            switch (currentState)
            {
                case Wall.None:
                    currentState = Wall.Transparent;
                    break;
                case Wall.Transparent:
                    currentState = Wall.Invisible;
                    break;
                // Invisible, or any other state, goes back to None.
                default:
                    currentState = Wall.None;
                    break;
            }

            Apply();
            GameManager.PlayGUIClick();
        }

        private void Apply()
        {
            // The alpha is 1 for None, 0.2 for Transparent and 0 for Invisible.
            float alpha = currentState == Wall.Transparent ? 0.2f : currentState == Wall.Invisible ? 0f : 1f;

            // This skips walls destroyed since the list was built.
            foreach (GameObject wall in Walls.Where(w => w != null))
            {
                // Stopping any running tween keeps a fade in progress from overwriting the alpha
                // set here.
                iTween.Stop(wall);
                var sprite = wall.GetComponent<tk2dSprite>();
                Color color = sprite.color;
                color.a = alpha;
                sprite.color = color;
            }

            // The sprite suffix is the enum's integer value plus one, so reordering Wall changes
            // which sprite is shown.
            GameManager.GuiReference.WallToggleButton.spriteName = "Walls-Show-alt-" + ((int) currentState + 1);
        }
    }
}
