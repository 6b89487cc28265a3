/*
 * Each frame, swaps the background to HighlightName while this collider is NGUI's last hit, and
 * otherwise restores the sprite captured in Start.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SlotHighlighter : MonoBehaviour
	{
		private string _spriteName;

		public UISprite Background;
		public string HighlightName;

		private void Start()
		{
			// The sprite is captured only once, so later sprite changes made elsewhere are
			// overwritten by Reset.
			_spriteName = Background.spriteName;
		}

		private void Update()
		{
			if (this.collider == UICamera.lastHit.collider)
			{
				Highlight();
			}
			else
			{
				Reset();
			}
		}

		private void Reset()
		{
			Background.spriteName = _spriteName;
		}

		private void Highlight()
		{
			Background.spriteName = HighlightName;
		}
	}
}
