namespace Selnotor.Ghostcontrol.Management {
	/// <summary>
	/// The headquarters by index (GameManager.CurrentHQID); SwitchHQ loads their levels 13 to 15.
	/// </summary>
	public enum HQ {
		/// <summary>
		/// The order fixes the values London = 0, Cologne = 1, SanFrancisco = 2, which the
		/// CurrentHQID switch cases depend on.
		/// </summary>
		London,
		Cologne,
		SanFrancisco
	}
}
