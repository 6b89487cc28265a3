using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    /// <summary>
    /// Sits on the sprite of an inventory slot and swaps it for its highlight while the mouse is over it.
    /// </summary>
    public class ItemSlotAutoActive : MonoBehaviour
    {
        public string HighlightSpriteName;
        // a slot with another highlight (the trash slot)
        public bool OverrideHighlightSprite;
        public string OverrideSpriteName;

        private bool _highlighted;
        private string _spriteName;

        private void Update()
        {
            // Hovered means the last UI hit was this collider. Without a collider the slot is
            // never highlighted.
            bool hovered = collider != null && collider == UICamera.lastHit.collider;
            // Acts only on a change, so the original name is saved once per hover.
            if (hovered == _highlighted)
                return;

            string highlight = OverrideHighlightSprite ? OverrideSpriteName : HighlightSpriteName;
            if (string.IsNullOrEmpty(highlight))
                return;

            var sprite = GetComponent<UISprite>();
            _highlighted = hovered;
            if (hovered)
            {
                _spriteName = sprite.spriteName;
                sprite.spriteName = highlight;
            }
            else if (sprite.spriteName == highlight)
            {
                sprite.spriteName = _spriteName;
            }
        }
    }
}
