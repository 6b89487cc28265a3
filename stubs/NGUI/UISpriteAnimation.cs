// Stands in for NGUI's UISpriteAnimation: the settings of a flip-book animation over the sprites named namePrefix + frame number.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	public int framesPerSecond
	{
		get { return mFPS; }
		set { mFPS = value; }
	}

	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value; }
	}

	public bool loop
	{
		get { return mLoop; }
		set { mLoop = value; }
	}
}
