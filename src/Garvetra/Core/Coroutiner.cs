using System.Collections;
using UnityEngine;

namespace Garvetra.Core
{
	/// <summary>
	/// Runs coroutines for classes that are not MonoBehaviours, on a GameObject of its own.
	/// </summary>
	public static class Coroutiner
	{
		sealed class Runner : MonoBehaviour
		{
		}

		static Runner _runner;

		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			if (_runner == null)
				_runner = new GameObject("Coroutiner").AddComponent<Runner>();
			return _runner.StartCoroutine(routine);
		}
	}
}
