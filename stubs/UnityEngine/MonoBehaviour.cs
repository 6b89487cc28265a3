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

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = EngineLoop.Find(GetType(), methodName, value);
			IEnumerator routine = m == null ? null : m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}
	}
}
