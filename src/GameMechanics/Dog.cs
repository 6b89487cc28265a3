/*
 * Runs a dog's turn: it drops a dead target, picks the nearest living hunter when sighted, may
 * leave a puddle, then follows or wanders.
 */
using System.Linq;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// A dog follows the nearest hunter once it has been found and now and then leaves a puddle
	/// </summary>
	public class Dog : BasicAnimal
	{
		public override void Act()
		{
			// Forgets a dead hunter so a new target can be picked below.
			if (Profile.targetHunterIndex >= 0 && Profile.targetHunterIndex < GameManager.BattleManager.Hunters.Count &&
			    GameManager.BattleManager.Hunters[Profile.targetHunterIndex].Profile.isDead)
			{
				Profile.targetHunterIndex = -1;
			}

			if (Profile.IsSighted && Profile.targetHunterIndex < 0)
			{
				var hunters = GameManager.BattleManager.Hunters.Where(h => !h.Profile.isDead).ToList();
				if (hunters.Count > 0)
				{
					// Manhattan distance; OrderBy is stable, so ties keep list order.
					var hunter = hunters.OrderBy(h => System.Math.Abs(h.Position.data.GridPosition.X - FieldPosition.X) +
					                                  System.Math.Abs(h.Position.data.GridPosition.Y - FieldPosition.Y)).First();
					Profile.targetHunterIndex = hunter.Index;
					Profile.targetPosition = hunter.Position.data.GridPosition;
				}
			}

			// Range(1,101) gives 1 to 100, so above 90 is a ten percent chance.
			if (UnityEngine.Random.Range(1, 101) > 90)
			{
				GameManager.BattleManager.createPuddle(FieldPosition, true);
			}

			if (Profile.targetHunterIndex >= 0)
			{
				Follow();
			}
			else
			{
				Wander();
			}
		}
	}
}
