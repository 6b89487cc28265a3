using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class ToggleForW8A : MonoBehaviour
	{
		public GameObject[] WindowsStore, Other;

		private void Start()
		{
			Toggle();
		}

		private void Awake()
		{
			Toggle();
		}

		private void Toggle()
		{
			#if WINDOWS_STORE
			Toggle(WindowsStore, true);
			Toggle(Other, false);
			#else
			Toggle(WindowsStore, false);
			Toggle(Other, true);
			#endif
		}

		public void Toggle(GameObject[] other, bool state)
		{
			foreach (GameObject o in other)
				o.SetActive(state);
		}
	}
}
