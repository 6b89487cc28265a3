// The player's input, one command a line, each running at least one frame:
//   click <path> [right]  a mouse click on that object: NGUI's OnPress and OnClick (a tk2dUIItem takes the OnClick)
//   key <KeyCode>         the key pressed for one frame
//   point <path>          the mouse moves over that object: OnHover/OnMouseEnter there, OnHover/OnMouseExit where it was
//   mouse <button>        the mouse button (0 left, 1 right, 2 middle) pressed for one frame where the mouse is
//   frames <n>            n frames pass
//   show <path>           prints the object's active state and the labels and sprites under it
//   quit                  ends
// Lines starting with # are comments. Paths are names separated by '/' from an object shown on screen (see Find).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Ghostcontrol.Host
{
	public class Commands
	{
		readonly TextWriter output;
		GameObject hovered;

		public Commands(TextWriter output)
		{
			this.output = output;
		}

		// Runs every line until quit or the end; false when quit was asked (by the player or the game).
		public bool RunAll(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (!Run(line))
					return false;
			}
			return true;
		}

		public bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string verb = words[0].ToLowerInvariant(), argument = words.Length > 1 ? words[1].Trim() : "";
			output.WriteLine("> " + line);
			int frames = 1;
			switch (verb)
			{
				case "quit":
					return false;
				case "frames":
					frames = Math.Max(1, int.Parse(argument));
					break;
				case "key":
					EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
					break;
				case "mouse":
					EngineLoop.PressMouseButton(int.Parse(argument));
					break;
				case "click":
					bool right = argument.EndsWith(" right");
					Click(Target(right ? argument.Substring(0, argument.Length - 6).Trim() : argument), right);
					break;
				case "point":
					Point(Target(argument));
					break;
				case "show":
					Show(Find(argument), argument);
					break;
				default:
					output.WriteLine("unknown command: " + verb);
					break;
			}
			for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
				EngineLoop.RunFrame();
			return !EngineLoop.QuitRequested;
		}

		// An object by path: the first name as GameObject.Find takes it, then the children by name, hidden ones too.
		// A name ending in * stands for any name that starts so (rooms are named by the game at random).
		public static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			GameObject go = GameObject.Find(names[0]);
			for (int i = 1; i < names.Length && go != null; i++)
			{
				string name = names[i];
				go = go.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(child =>
					name.EndsWith("*") ? child.name.StartsWith(name.Substring(0, name.Length - 1)) : child.name == name);
			}
			return go;
		}

		// An object the player can reach: there and shown.
		GameObject Target(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				output.WriteLine("no object " + path);
			else if (!go.activeInHierarchy)
				output.WriteLine(path + " is hidden");
			return go != null && go.activeInHierarchy ? go : null;
		}

		void Click(GameObject go, bool right)
		{
			if (go == null)
				return;
			UIImageButton button = go.GetComponent<UIImageButton>();
			if (button != null && !button.isEnabled)
			{
				output.WriteLine(go.name + " is disabled");
				return;
			}
			Point(go);
			UICamera.currentTouchID = right ? -2 : -1;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (go.activeInHierarchy)
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go.activeInHierarchy && !right)
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			UICamera.currentTouchID = -1;
		}

		void Point(GameObject go)
		{
			if (go == null || go == hovered)
				return;
			if (hovered != null && hovered.activeInHierarchy)
			{
				hovered.SendMessage("OnTooltip", false, SendMessageOptions.DontRequireReceiver);
				hovered.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
				hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			}
			hovered = go;
			Camera camera = IsInterface(go) ? Selnotor.Ghostcontrol.Management.GameManager.GuiReference.GUIMain : Camera.main;
			UICamera.currentCamera = camera;
			EngineLoop.MousePosition = camera.WorldToScreenPoint(go.transform.position);
			go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			if (go.activeInHierarchy)
				go.SendMessage("OnTooltip", true, SendMessageOptions.DontRequireReceiver);
		}

		static bool IsInterface(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			return t.GetComponent<UIRoot>() != null;
		}

		void Show(GameObject go, string path)
		{
			if (go == null)
			{
				output.WriteLine("no object " + path);
				return;
			}
			Show(go.transform, 0);
		}

		void Show(Transform t, int depth)
		{
			GameObject go = t.gameObject;
			string line = new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (hidden)");
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				line += " label \"" + label.text.Replace("\n", "\\n") + "\"";
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				line += " sprite " + sprite.spriteName;
			if ((sprite != null && !sprite.enabled) || (label != null && !label.enabled))
				line += " (not drawn)";
			UICheckbox checkbox = go.GetComponent<UICheckbox>();
			if (checkbox != null)
				line += checkbox.isChecked ? " checked" : " unchecked";
			UIImageButton button = go.GetComponent<UIImageButton>();
			if (button != null && !button.isEnabled)
				line += " (disabled)";
			tk2dBaseSprite tk2d = go.GetComponent<tk2dBaseSprite>();
			if (tk2d != null && !string.IsNullOrEmpty(tk2d.spriteName))
				line += " sprite " + tk2d.spriteName;
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
				line += " input \"" + input.text + "\"";
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				line += " slider " + slider.sliderValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			output.WriteLine(line);
			foreach (Transform child in t.Cast<Transform>().ToArray())
				Show(child, depth + 1);
		}
	}
}
