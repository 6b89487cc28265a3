// Stands in for NGUI's UICheckbox: a toggle (or a radio button when radioButtonRoot is set) that reports each change to its receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;
	public bool startsChecked = true;

	[SerializeField] bool mChecked;
	[SerializeField] bool mStarted;

	public bool isChecked
	{
		get { Init(); return mChecked; }
		set
		{
			Init();
			if (value == mChecked) return;
			if (value && radioButtonRoot != null)
			{
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
				}
			}
			mChecked = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		Init();
	}

	/// <summary>Takes startsChecked as the state the first time the checkbox is used.</summary>
	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		mChecked = startsChecked;
	}

	void OnClick()
	{
		if (enabled) isChecked = radioButtonRoot != null || !isChecked;
	}
}
