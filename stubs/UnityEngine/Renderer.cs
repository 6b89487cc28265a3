// Stands in for the Unity engine: UnityEngine.Renderer (nothing is drawn; the state is kept).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		Material _sharedMaterial;

		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set { _sharedMaterial = value; }
		}
	}
}
