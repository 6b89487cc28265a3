// Stands in for the Unity engine: UnityEngine.Cursor (the texture set is kept in EngineLoop.CursorTexture).
namespace UnityEngine
{
	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			EngineLoop.CursorTexture = texture;
		}
	}
}
