// Stands in for NGUI's UITooltip, in the game's version whose ShowText also names the kind of tooltip ("hunter", "trap", ... or "nothing").
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;

	public UILabel text;
	public string type;

	void Awake()
	{
		mInstance = this;
	}

	/// <summary>Shows the text in the tooltip's label, or hides the label when the text is empty.</summary>
	public static void ShowText(string tooltipText, string tooltipType)
	{
		if (mInstance == null) return;
		mInstance.type = tooltipType;
		if (mInstance.text == null) return;
		mInstance.text.text = tooltipText;
		mInstance.text.gameObject.SetActive(!string.IsNullOrEmpty(tooltipText));
	}
}
