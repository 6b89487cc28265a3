using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the arrows that browse the news on the smartphone
	[System.Serializable]
	public class NewspaperControls {
		/// <summary>
		/// These are set in the inspector. The class holds only these references.
		/// </summary>
		public UISprite ArrowLeft;
		public UISprite ArrowRight;
	}
}
