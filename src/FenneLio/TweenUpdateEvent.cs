namespace FenneLio
{
	/// <summary>
	/// Hands on the value a tween reached in this update.
	/// </summary>
	public delegate void TweenUpdateEvent<TData, T>(TData data, T value);
}
