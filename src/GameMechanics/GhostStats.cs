/*
 * Maps a ghost type to a rarity label ("common", "medium", "rare", "ultra rare" or "none") that
 * depends on the current game phase held in GameManager.Phase. A caller can instead pass
 * forceReturn with one level flag to ask for the label of a chosen level. The result is a plain
 * string, so callers must compare against these exact spellings.
 */
using System;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// Holds no state; every result comes from the arguments and the shared GameManager.Phase.
	/// </summary>
	public class GhostStats
	{
		/// <summary>
		/// Each branch tests (forceReturn &amp;&amp; levelN) || (phase condition &amp;&amp;
		/// !forceReturn), because &amp;&amp; binds tighter than ||. Only the level flag matching
		/// the ghost's first listed phase range is read; forceReturn with any other flag falls
		/// through to the later phase checks, which ignore forceReturn.
		/// </summary>
		public string getRarity(GhostType ghostType, bool forceReturn = false, bool level1 = false, bool level2 = false, bool level3 = false, bool level4 = false, bool level5 = false)
		{
			switch (ghostType)
			{
				case GhostType.HalloweenSpirit:
					// Example: forceReturn=false with Phase Three skips this branch and returns
					// "rare"; forceReturn=true with level1=true returns "common" whatever the
					// phase is.
					if (forceReturn && level1 || GameManager.Phase == GameManager.GamePhase.One && !forceReturn) {
						return "common";
					} else if (GameManager.Phase == GameManager.GamePhase.Two) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Three) {
						return "rare";
					} else {
						// Reached for phases Four and Five, and for any phase not named above,
						// including forceReturn=true with level1=false during phase One.
						return "ultra rare"; }
				case GhostType.Poltergeist:
					if (forceReturn && level1 || GameManager.Phase == GameManager.GamePhase.One && !forceReturn) {
						return "common";
					} else if (GameManager.Phase == GameManager.GamePhase.Two) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Three) {
						return "rare";
					} else {
						return "ultra rare"; }
				case GhostType.Spectre:
					// Spectre and Ghoul share the "medium" label across both phases One and Two,
					// so they reach "rare" only in phase Three.
					if (forceReturn && level1 || (GameManager.Phase == GameManager.GamePhase.One || GameManager.Phase == GameManager.GamePhase.Two) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Three) {
						return "rare";
					} else {
						return "ultra rare"; }
				case GhostType.Ghoul:
					if (forceReturn && level1 || (GameManager.Phase == GameManager.GamePhase.One || GameManager.Phase == GameManager.GamePhase.Two) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Three) {
						return "rare";
					} else {
						return "ultra rare"; }
				case GhostType.Slimeball:
					// Ghosts in this group are checked from phase Two upward; in phase One they
					// fall through to "none".
					if (forceReturn && level2 || (GameManager.Phase == GameManager.GamePhase.Two || GameManager.Phase == GameManager.GamePhase.Three) && !forceReturn) {
						return "common";
					} else if (GameManager.Phase == GameManager.GamePhase.Four) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "ultra rare";
					} else {
						// Covers phase One and any phase value not listed, so a caller gets "none"
						// rather than an exception here.
						return "none"; }
				case GhostType.Rattler:
					if (forceReturn && level2 || (GameManager.Phase == GameManager.GamePhase.Two || GameManager.Phase == GameManager.GamePhase.Three) && !forceReturn) {
						return "common";
					} else if (GameManager.Phase == GameManager.GamePhase.Four) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "ultra rare";
					} else {
						return "none"; }
				case GhostType.FeebleApparition:
					if (forceReturn && level2 || (GameManager.Phase == GameManager.GamePhase.Two || GameManager.Phase == GameManager.GamePhase.Three) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Four) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "ultra rare";
					} else {
						return "none"; }
				case GhostType.Pest:
					if (forceReturn && level2 || (GameManager.Phase == GameManager.GamePhase.Two || GameManager.Phase == GameManager.GamePhase.Three) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Four) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "ultra rare";
					} else {
						return "none"; }
				case GhostType.Screamer:
					if (forceReturn && level2 || (GameManager.Phase == GameManager.GamePhase.Two || GameManager.Phase == GameManager.GamePhase.Three) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Four) {
						return "rare";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "ultra rare";
					} else {
						return "none"; }
				case GhostType.FireSpirit:
					// This group starts at phase Three; there is no "common" label for these
					// types.
					if (forceReturn && level3 || (GameManager.Phase == GameManager.GamePhase.Three || GameManager.Phase == GameManager.GamePhase.Four) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "rare";
					} else { return "none"; }
				case GhostType.VoodooSpectre:
					if (forceReturn && level3 || (GameManager.Phase == GameManager.GamePhase.Three || GameManager.Phase == GameManager.GamePhase.Four) && !forceReturn) {
						return "medium";
					} else if (GameManager.Phase == GameManager.GamePhase.Five) {
						return "rare";
					} else { return "none"; }
				case GhostType.Renderman:
					// Renderman is "ultra rare" in every phase from Three to Five and "none"
					// before that.
					if (forceReturn && level3 || (GameManager.Phase == GameManager.GamePhase.Three || GameManager.Phase == GameManager.GamePhase.Four || GameManager.Phase == GameManager.GamePhase.Five) && !forceReturn) {
						return "ultra rare";
					} else { return "none"; }
				case GhostType.Swarm:
					if (forceReturn && level4 || (GameManager.Phase == GameManager.GamePhase.Four || GameManager.Phase == GameManager.GamePhase.Five) && !forceReturn) {
						return "medium";
					} else { return "none"; }
				case GhostType.Lich:
					// Lich appears only in phase Five, where it is "rare"; level5 is read only
					// here.
					if (forceReturn && level5 || GameManager.Phase == GameManager.GamePhase.Five && !forceReturn) {
						return "rare";
					} else { return "none"; }
				// These types have no phase in which they are rated, so each returns "none"
				// unconditionally.
				case GhostType.Pestling:
					return "none";
				case GhostType.TeaRexling:
					return "none";
				case GhostType.Swarmling:
					return "none";
				case GhostType.TeaRex:
					return "none";
				case GhostType.MoppingMonk:
					return "none";
				// Any GhostType value not listed above makes the method throw instead of returning
				// a label.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
	
}
