namespace Selnotor.Ghostcontrol
{
	/// <summary>
	/// Kind of a ghost, one per ghost class. The value is the ghost's ID in the Ghosts table (GhostProfile.Load).
	/// </summary>
	public enum GhostType
	{
		/// <summary>
		/// Each value must equal the ID that ghost class passes to Profile.Load, for example
		/// VoodooSpectre 10 and TeaRexling 17.
		/// </summary>
		Pest = 1,
		FireSpirit = 2,
		Screamer = 3,
		Ghoul = 4,
		Spectre = 5,
		Poltergeist = 6,
		Slimeball = 7,
		Pestling = 8,
		Swarmling = 9,
		VoodooSpectre = 10,
		Lich = 11,
		Rattler = 12,
		Renderman = 13,
		Swarm = 14,
		MoppingMonk = 15,
		TeaRex = 16,
		TeaRexling = 17,
		FeebleApparition = 18,
		HalloweenSpirit = 19
	}
}
