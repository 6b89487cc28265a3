using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	// a speed button of the time frame (pause, play, fast forward); the time frame disables them while they may not be used
	public class SetGameSpeed : MonoBehaviour
	{
		public GameMechanics.GameTime.SimulationSpeed Speed;

		private void OnClick()
		{
			// This method does no check on the current speed or game state.
			Management.GameManager.GameTime.Speed = Speed;
		}
	}
}
