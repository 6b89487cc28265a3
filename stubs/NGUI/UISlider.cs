// Stands in for NGUI's UISlider: keeps a value from 0 to 1, snapped to numberOfSteps, and reports each change to its receiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps = 0;

	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (numberOfSteps > 1) val = Mathf.RoundToInt(val * (numberOfSteps - 1)) / (numberOfSteps - 1f);
			if (val == mValue) return;
			mValue = val;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}
