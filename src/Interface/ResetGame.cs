/*
 * Hands a click straight to the game manager's reset routine.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class ResetGame : MonoBehaviour
	{
		private void OnClick()
		{
			Management.GameManager.ResetGame();
		}
	}
}
