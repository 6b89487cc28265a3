// Stands in for the Unity engine: UnityEngine.GUIUtility, only the clipboard that the game reads by reflection.
namespace UnityEngine
{
	public sealed class GUIUtility
	{
		static string copyBuffer = "";

		internal static string systemCopyBuffer
		{
			get { return copyBuffer; }
			set { copyBuffer = value; }
		}
	}
}
