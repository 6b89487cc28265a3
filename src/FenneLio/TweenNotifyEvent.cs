namespace FenneLio
{
	/// <summary>
	/// Tells that a tween started, looped or completed.
	/// </summary>
	public delegate void TweenNotifyEvent(TweenData data);
}
