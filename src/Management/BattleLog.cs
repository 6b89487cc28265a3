using System.Collections.Generic;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management {
	/// <summary>
	/// The game's message log (battle events, towing, market, ...), newest entry first, shown in the Battlelog panel.
	/// </summary>
	public class BattleLog {
		/// <summary>
		/// Once the log holds this many entries, each new entry pushes out the oldest one.
		/// </summary>
		private const int MaxEntries = 50;

		private readonly List<string> _entries = new List<string>();
		private bool _active;

		public void Add(string text, Color color) {
			// New entries go to the front. The colour becomes a hex prefix and "[-]" closes it, so
			// white text is stored as "[FFFFFF]text[-]".
			_entries.Insert(0, "[" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + "]" + text + "[-]");
			if (_entries.Count > MaxEntries)
				_entries.RemoveAt(MaxEntries);
			Refresh();
		}

		public void Clear() {
			_entries.Clear();
			Refresh();
		}

		/// <summary>
		/// The log is visible and open during a battle.
		/// </summary>
		public void PrepareForBattle() {
			GameManager.GuiReference.Battlelog.Show();
			Show();
			Activate();
		}

		/// <summary>
		/// Opens the log: its text panel instead of the show button.
		/// </summary>
		public void Show() {
			GameManager.GuiReference.Battlelog.Panel.gameObject.SetActive(true);
			GameManager.GuiReference.Battlelog.ButtonShow.SetActive(false);
			GameManager.GuiReference.Battlelog.ButtonHide.SetActive(true);
		}

		/// <summary>
		/// From now on the log writes its entries into the panel (the interface exists once the game has started).
		/// </summary>
		public void Activate() {
			_active = true;
			Refresh();
		}

		private void Refresh() {
			// Before Activate runs, entries are collected but not drawn. The first Activate writes
			// the whole backlog at once.
			if (_active)
				GameManager.GuiReference.Battlelog.Text.text = string.Join("\n", _entries.ToArray());
		}

		private static string ToHex(float channel) {
			// The channel is clamped to 0..1, scaled and rounded. Example: 0.5 gives 127.5, which
			// rounds to 128 and prints as "80". Negative values clamp to "00".
			return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f).ToString("X2");
		}
	}
}
