// Stands in for the Unity engine: UnityEngine.SystemLanguage, with Unity's names.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		/// <summary>
		/// This is 0 here, unlike Unity, where English is 10.
		/// </summary>
		English
	}
}
