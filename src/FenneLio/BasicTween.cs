namespace FenneLio
{
	/// <summary>
	/// A tween as the TweenManager runs it.
	/// </summary>
	public abstract class BasicTween
	{
		/// <summary>
		/// True once the tween has completed; the TweenManager then removes it.
		/// </summary>
		public bool Dead;

		/// <summary>
		/// BasicTween&lt;T&gt; returns at once when Dead is set.
		/// </summary>
		public abstract void Update(float delta);

		public abstract TweenData GetTweenData();
	}
}
