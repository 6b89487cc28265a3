// Stands in for the Unity engine: UnityEngine.Renderer (nothing is drawn; the state is kept).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		Material _sharedMaterial;
		Material _material;

		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set
			{
				_sharedMaterial = value;
				_material = null;
			}
		}

		// The renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (_material == null && _sharedMaterial != null)
					_material = new Material(_sharedMaterial);
				return _material;
			}
			set { _material = value; }
		}
	}
}
