// Stands in for 2D Toolkit's tk2dUIItem: a clickable item that raises OnClickUIItem when its object is clicked.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnClickUIItem;

	void OnClick()
	{
		if (OnClickUIItem != null) OnClickUIItem(this);
	}
}
