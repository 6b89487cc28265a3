// Stands in for the Unity engine: UnityEngine.Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
					return;
				enabledValue = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script != null && gameObjectValue != null && gameObjectValue.activeInHierarchy)
				{
					if (value)
						EngineLoop.Enable(script);
					else
						EngineLoop.Disable(script);
				}
			}
		}
	}
}
