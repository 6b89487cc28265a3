// Stands in for the Unity engine: UnityEngine.MonoBehaviour, the base of every script.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_Live;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}
	}
}
