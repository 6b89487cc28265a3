// Stands in for the Unity engine: UnityEngine.AudioClip, a silent clip with a length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float _length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			_length = length;
		}

		public float length
		{
			get { return _length; }
		}
	}
}
