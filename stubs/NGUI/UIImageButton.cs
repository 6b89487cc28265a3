// Stands in for NGUI's UIImageButton: a button that shows its normal, hover, pressed or disabled sprite on its target.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] bool mEnabled = true;
	bool mHovered;
	bool mPressed;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; UpdateImage(); }
	}

	void Update()
	{
		UpdateImage();
	}

	void OnHover(bool isOver)
	{
		mHovered = isOver;
	}

	void OnPress(bool pressed)
	{
		mPressed = pressed;
	}

	void UpdateImage()
	{
		if (target == null) return;
		string sprite = !mEnabled ? disabledSprite : mPressed ? pressedSprite : mHovered ? hoverSprite : normalSprite;
		target.spriteName = string.IsNullOrEmpty(sprite) ? normalSprite : sprite;
	}
}
