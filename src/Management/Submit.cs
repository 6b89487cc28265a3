/*
 * On submit, reads the console input text, hides the console and then runs the text as a console
 * command.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	public class SubmitToConsole : MonoBehaviour
	{
		private void OnSubmit()
		{
			string input = GameManager.GuiReference.Console.Input.text;

			GameManager.GuiReference.Console.Hide();
			GameManager.Console.Execute(input);
		}
	}
}
