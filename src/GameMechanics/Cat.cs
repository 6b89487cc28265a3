namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// A cat strolls around the building on its own
	/// </summary>
	public class Cat : BasicAnimal
	{
		/// <summary>
		/// Has no target logic; it wanders every turn.
		/// </summary>
		public override void Act()
		{
			Wander();
		}
	}
}
