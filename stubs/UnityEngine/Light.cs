// Stands in for the Unity engine: UnityEngine.Light (nothing is lit; the colour is kept).
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
