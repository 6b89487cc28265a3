namespace Selnotor.Ghostcontrol.Management {

	// the mouse cursors of the CursorManager
	public enum CursorType {
		/// <summary>
		/// ChangeCursor switches on these values; a value added here needs a case there, or it
		/// throws.
		/// </summary>
		Default,
		Stats,
		Wait,
		GetTrap,
		PlaceTrap,
		Weapon,
		Move,
		Light,
		Door,
		Aim,
		AimInventory
	}
}
