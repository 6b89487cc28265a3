// Stands in for NGUI's UIInput: an input field that keeps its text, mirrors it in its label, deletes its last character on Backspace and submits on Return while selected.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	public bool selected { get; set; }

	void Update()
	{
		if (selected && Input.GetKeyDown(KeyCode.Backspace) && mText.Length > 0)
			text = mText.Substring(0, mText.Length - 1);
		if (selected && Input.GetKeyDown(KeyCode.Return))
		{
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		}
	}
}
