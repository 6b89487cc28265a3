/*
 * Shows the running game-time speed on the HUD and locks or unlocks the speed buttons; Quit.Show
 * disables them while it pauses the game.
 */
using UnityEngine;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	// date, clock and the buttons for the speed of the game time
	[System.Serializable]
	public class TimeFrame {
		public GameObject Main;
		public UILabel Day;
		public UILabel Month;
		public UILabel Time;
		public UIImageButton ButtonPause;
		public UIImageButton ButtonPlay;
		public UIImageButton ButtonFF;
		// highlights of the speed that runs
		public UISprite ButtonPauseActive;
		public UISprite ButtonPlayActive;
		public UISprite ButtonFFActive;

		/// <summary>
		/// Lights only the highlight that matches GameTime.Speed; a speed other than these three
		/// lights none.
		/// </summary>
		public void TimeState() {
			var speed = GameManager.GameTime.Speed;
			ButtonPauseActive.enabled = speed == GameTime.SimulationSpeed.Pause;
			ButtonPlayActive.enabled = speed == GameTime.SimulationSpeed.Normal;
			ButtonFFActive.enabled = speed == GameTime.SimulationSpeed.Quick;
		}
		public void EnableControls() {
			SetControls(true);
		}
		public void DisableControls() {
			SetControls(false);
		}
		/// <summary>
		/// The three speed buttons are always switched together.
		/// </summary>
		void SetControls(bool enabled) {
			ButtonPause.isEnabled = enabled;
			ButtonPlay.isEnabled = enabled;
			ButtonFF.isEnabled = enabled;
		}
	}
}
