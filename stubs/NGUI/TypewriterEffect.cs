// Stands in for NGUI's example TypewriterEffect: reveals the text of the label on its object a few characters at a time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	string mShown;
	float mElapsed;

	void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null) { Destroy(this); return; }
			mText = mLabel.text;
			mShown = "";
			mLabel.text = mShown;
		}

		// Someone else wrote the label: the effect is over.
		if (mLabel.text != mShown)
		{
			Destroy(this);
			return;
		}

		mElapsed += Time.deltaTime;
		int count = Mathf.Min(mText.Length, Mathf.FloorToInt(mElapsed * charsPerSecond));
		mShown = mText.Substring(0, count);
		mLabel.text = mShown;
		if (count == mText.Length) Destroy(this);
	}
}
