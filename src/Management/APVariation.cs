namespace Selnotor.Ghostcontrol.Management {

	// the action points a cursor shows
	public enum APVariation {
		/// <summary>
		/// None means no AP cost is shown, and Deactivated marks an action that cannot be done on
		/// the hovered field.
		/// </summary>
		None,
		One,
		Two,
		Deactivated
	}
}
