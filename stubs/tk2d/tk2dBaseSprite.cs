// Stands in for 2D Toolkit's tk2dBaseSprite: the base of the tk2d sprites; it keeps the name of the sprite shown and its colour.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] string _spriteName;
	[SerializeField] Color _color = Color.white;

	/// <summary>Name of the sprite shown, as last given to SetSprite.</summary>
	public string spriteName
	{
		get { return _spriteName; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public void SetSprite(string newSpriteName)
	{
		_spriteName = newSpriteName;
	}
}
