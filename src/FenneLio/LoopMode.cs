namespace FenneLio
{
	/// <summary>
	/// What a tween does when it reaches its end.
	/// </summary>
	public enum LoopMode
	{
		/// <summary>It completes and dies.</summary>
		None,
		/// <summary>It starts again from the start.</summary>
		Loop
	}
}
