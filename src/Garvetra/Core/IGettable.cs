namespace Garvetra.Core
{
	/// <summary>
	/// A source of values by key (localizations, settings).
	/// </summary>
	public interface IGettable
	{
		T GetValue<T>(string key);
		string GetString(object key);
		int GetInteger(string key);
		bool GetBool(string key);
		float GetFloat(string key);
	}
}
