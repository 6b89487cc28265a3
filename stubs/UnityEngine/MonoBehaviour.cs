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
			return EngineLoop.StartCoroutine(this, routine, null);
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
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineLoop.StopCoroutines(this, c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineLoop.StopCoroutines(this, c => c == (object)routine);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this, null);
		}
	}
}
