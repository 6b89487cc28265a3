using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// Speech bubble above a hunter or ghost: its background is fitted around the text
    /// </summary>
    public class AutoSizeShoutoutBubble : MonoBehaviour
    {
        public UILabel ContentLabel;
        public UIPanel MainPanel;
        public UISprite Background;

        /// <summary>
        /// Space between the text and the border of the bubble
        /// </summary>
        public Vector2 Padding = new Vector2(20f, 16f);

        public void Resize()
        {
            Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentLabel.transform);

            // Fits the background to the text bounds plus padding, e.g. 100x30 text gives 120x46.
            Background.transform.localScale = new Vector3(textBounds.size.x + Padding.x, textBounds.size.y + Padding.y, 1f);
        }
    }
}
