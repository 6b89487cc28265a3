// The player's input, one command a line, each running at least one frame:
//   click <path> [right]  a mouse click on that object: NGUI's OnPress and OnClick (a tk2dUIItem takes the OnClick);
//                         a second left click on it at once adds OnDoubleClick; an object whose collider is off takes none
//   key <KeyCode>[+<KeyCode>]  the keys pressed together for one frame (e.g. LeftControl+K)
//   point <path>          the mouse moves over that object: OnHover/OnMouseEnter there, OnHover/OnMouseExit where it was
//   mouse <button>        the mouse button (0 left, 1 right, 2 middle) pressed for one frame where the mouse is
//   drag <from> <to>      presses on the first object, drags it over the second and lets it go there (NGUI's OnDrag, OnDrop)
//   slide <path> <value>  drags that slider to the value (0 to 1): NGUI sets sliderValue, which reports the change
//   type <path> <text>    clicks that input field and types the text into it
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
	/// <summary>
	/// Replays text commands against the running game. The hovered object and the last left click
	/// carry over between lines, so hover exits and double clicks can span two commands.
	/// </summary>
	public class Commands
	{
		readonly TextWriter output;
		GameObject hovered, clicked;
		float clickTime;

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

		/// <summary>
		/// Runs one line and then at least one frame (n for "frames"). Blank and # lines run no
		/// frame. Returns false once quit is typed or the game has asked to quit.
		/// </summary>
		public bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			// The line is split into at most two parts, so the argument keeps its inner spaces for
			// paths and typed text.
			string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string verb = words[0].ToLowerInvariant(), argument = words.Length > 1 ? words[1].Trim() : "";
			output.WriteLine("> " + line);
			// The cursor is read before the command runs, so a change the command itself causes
			// gets printed.
			Texture2D cursor = EngineLoop.CursorTexture;
			int frames = 1;
			switch (verb)
			{
				case "quit":
					return false;
				case "frames":
					// "frames 0" or a negative count still runs one frame. A non-number throws
					// FormatException.
					frames = Math.Max(1, int.Parse(argument));
					break;
				case "key":
					foreach (string key in argument.Split('+'))
						EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key.Trim(), true));
					break;
				case "mouse":
					EngineLoop.PressMouseButton(int.Parse(argument));
					break;
				case "click":
					// " right" is 6 characters and is cut off before the path is resolved:
					// "Menu/Ok right" becomes "Menu/Ok".
					bool right = argument.EndsWith(" right");
					Click(Target(right ? argument.Substring(0, argument.Length - 6).Trim() : argument), right);
					break;
				case "point":
					Point(Target(argument));
					break;
				case "drag":
					string[] ends = argument.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
					// A missing second path gives null, and Drag then does nothing.
					Drag(Target(ends[0]), ends.Length > 1 ? Target(ends[1].Trim()) : null);
					break;
				case "show":
					Show(Find(argument), argument);
					break;
				case "slide":
				case "type":
					// Only the first word is the path here, so these paths can't hold spaces. The
					// rest is the value or the text.
					int space = argument.IndexOf(' ');
					GameObject field = Target(space < 0 ? argument : argument.Substring(0, space));
					string text = space < 0 ? "" : argument.Substring(space + 1).Trim();
					if (field != null && verb == "slide")
						field.GetComponent<UISlider>().sliderValue = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					else if (field != null)
					{
						// The click comes first so the field reacts as if clicked. The text is
						// appended to what the field already holds.
						Click(field, false);
						UIInput input = field.GetComponent<UIInput>();
						input.selected = true;
						input.text += text;
					}
					break;
				default:
					output.WriteLine("unknown command: " + verb);
					break;
			}
			// Stops early once the game asks to quit during the frames.
			for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
			{
				ShowCursor(ref cursor);
				EngineLoop.RunFrame();
			}
			// Also reports a cursor change made by the last frame.
			ShowCursor(ref cursor);
			return !EngineLoop.QuitRequested;
		}

		// Prints the mouse cursor when the game has changed it.
		void ShowCursor(ref Texture2D cursor)
		{
			if (EngineLoop.CursorTexture == cursor)
				return;
			cursor = EngineLoop.CursorTexture;
			output.WriteLine("cursor " + (cursor == null ? "none" : cursor.name));
		}

		// An object by path: the first name as GameObject.Find takes it, then the children by name, hidden ones too.
		// A name ending in * stands for any name that starts so (rooms are named by the game at random).
		public static GameObject Find(string path)
		{
			// Slashes at either end are ignored. The first name goes through GameObject.Find,
			// which finds only active objects; children are searched through the transform, so
			// hidden ones are found too.
			string[] names = path.Trim('/').Split('/');
			GameObject go = GameObject.Find(names[0]);
			for (int i = 1; i < names.Length && go != null; i++)
			{
				string name = names[i];
				// When several children match the name or prefix, the first in transform order
				// wins.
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
			// Hidden objects are reported and treated as absent, so any command on them does
			// nothing.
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
			if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
			{
				output.WriteLine(go.name + " can't be clicked");
				return;
			}
			// Hovering first makes the hover state and lastHit match the clicked object, as a real
			// mouse would.
			Point(go);
			// NGUI's mouse touch IDs are -1 for left and -2 for right. It is set back to -1 at the
			// end, so later messages count as left.
			UICamera.currentTouchID = right ? -2 : -1;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			// Each later message is skipped once a handler hides the object, for example a button
			// that closes its own panel.
			if (go.activeInHierarchy)
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go.activeInHierarchy)
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			// NGUI: a second click within a quarter second is a double click
			if (go.activeInHierarchy && !right && go == clicked && Time.realtimeSinceStartup < clickTime + 0.25f)
				go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
			// A right click breaks the double-click chain. Real time is used, so a zero timeScale
			// doesn't affect double clicks.
			clicked = right ? null : go;
			clickTime = Time.realtimeSinceStartup;
			UICamera.currentTouchID = -1;
		}

		// NGUI: the pressed object gets OnDrag while the mouse moves, the object under the mouse OnDrop when it is let go
		void Drag(GameObject from, GameObject to)
		{
			if (from == null || to == null)
				return;
			Point(from);
			UICamera.currentTouchID = -1;
			from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			from.SendMessage("OnDrag", Vector2.zero, SendMessageOptions.DontRequireReceiver);
			// One frame runs between the drag start and the drop.
			EngineLoop.RunFrame();
			// The mouse moves to the target without hover messages being sent.
			Aim(hovered = to);
			to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
			from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}

		void Point(GameObject go)
		{
			// Pointing at the already hovered object sends nothing.
			if (go == null || go == hovered)
				return;
			// An object hidden since it was hovered gets no exit messages.
			if (hovered != null && hovered.activeInHierarchy)
			{
				hovered.SendMessage("OnTooltip", false, SendMessageOptions.DontRequireReceiver);
				hovered.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
				hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			}
			hovered = go;
			Aim(go);
			go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			// The tooltip is shown only if the object is still active after its hover handlers.
			if (go.activeInHierarchy)
				go.SendMessage("OnTooltip", true, SendMessageOptions.DontRequireReceiver);
		}

		// The mouse over that object; over the interface, NGUI's last hit is its collider.
		static void Aim(GameObject go)
		{
			bool gui = IsInterface(go);
			Camera camera = gui ? Selnotor.Ghostcontrol.Management.GameManager.GuiReference.GUIMain : Camera.main;
			UICamera.currentCamera = camera;
			EngineLoop.MousePosition = camera.WorldToScreenPoint(go.transform.position);
			// RaycastHit is a struct, so it is boxed. Reflection's SetValue then writes into the
			// box rather than into a discarded copy.
			object hit = new RaycastHit();
			typeof(RaycastHit).GetField("hitCollider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(hit, gui ? go.GetComponent<Collider>() : null);
			UICamera.lastHit = (RaycastHit)hit;
		}

		static bool IsInterface(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			// An object counts as interface when its topmost parent carries a UIRoot.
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
			// Indents two spaces per level. activeSelf marks only objects turned off themselves,
			// not those hidden by a parent.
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
			// The children are copied to an array before recursing.
			foreach (Transform child in t.Cast<Transform>().ToArray())
				Show(child, depth + 1);
		}
	}
}
