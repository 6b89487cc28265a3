using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    /**
     * Sits on the sprite over a hunter's portrait: shows the item the hunter got and fades it out.
     */
    public class GetItemAnimation : MonoBehaviour
    {
        public float Duration = 1.5f;

        private float _endTime;

        public void Activate(string spriteName, bool full)
        {
            var sprite = GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.color = full ? Color.red : Color.white;
            _endTime = Time.time + Duration;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            float rest = _endTime - Time.time;
            // Fades linearly to nothing over Duration: with 1.5 s and 0.75 s left the alpha is
            // 0.5. The clamp keeps it between 0 and 1.
            GetComponent<UISprite>().alpha = Mathf.Clamp01(rest / Duration);
            if (rest <= 0)
                gameObject.SetActive(false);
        }
    }
}
