/*
 * After each frame's updates, clamps this window's local position so that its widget bounds,
 * measured relative to its parent, stay inside a screen-sized area centred on the grandparent's
 * local position. Each edge that sticks out snaps the window back along that axis.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class RestrictWindowInScreen : MonoBehaviour
    {
        private void LateUpdate()
        {
            var boundsBox = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);

            var upper = transform.parent.parent.localPosition - new Vector3(Screen.width, Screen.height) * 0.5f;
            var lower = transform.parent.parent.localPosition + new Vector3(Screen.width, Screen.height) * 0.5f;

            var screen = new Rect(upper.x, upper.y, lower.x, lower.y);
            var height = boundsBox.size.y;
           
            var width = boundsBox.size.x;
            var leftlower = (boundsBox.center - boundsBox.extents);
            var lefttop = leftlower.y;
            var righttop = (boundsBox.center + boundsBox.extents).y;
            var rightlower = (boundsBox.center + boundsBox.extents).x;
            var pivot = new Rect(leftlower.x, righttop, rightlower, lefttop);

            // Top is the grandparent's y plus half the screen height, and bottom is the negation
            // of top. Left and right are the grandparent's x minus and plus half the screen width.
            // For example, an 800x600 screen with the grandparent at the origin gives 300, -300,
            // -400 and 400.
            var top = lower.y;
            var left = upper.x;
            var right = lower.x;
            var bottom = -lower.y;

            // Vertical checks run top then bottom, and horizontal checks run left then right, so
            // when both checks on one axis fire, the later assignment wins.
            if (righttop > top)
            {
                transform.localPosition = new Vector3(
                    (transform.localPosition.x),
                        top,
                    (transform.localPosition.z));
            }

            if (lefttop < bottom)
            {
                transform.localPosition = new Vector3(
                        (transform.localPosition.x),
                    (bottom + height),
                    (transform.localPosition.z));
            }

            if (leftlower.x < left)
            {
                transform.localPosition = new Vector3(
                    left,
                    (transform.localPosition.y),
                    (transform.localPosition.z));
            }

            // For example, with a right edge of 400, a bounds maximum x of 450 and a width of 200,
            // x becomes 200.
            if (rightlower > right)
            {
                transform.localPosition = new Vector3(
                        right - width,
                    (transform.localPosition.y),
                    (transform.localPosition.z));
            }
        }
    }
}
