namespace Garvetra.Core
{
	/// <summary>
	/// Tells that something happened.
	/// </summary>
	public delegate void NotifyEvent();
}
