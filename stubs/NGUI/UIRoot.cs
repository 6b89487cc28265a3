// Stands in for NGUI's UIRoot: scales the GUI so that manualHeight pixels fill the screen height of an orthographic camera of size 1.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Update()
	{
		if (manualHeight > 0)
		{
			float size = 2f / manualHeight;
			transform.localScale = new Vector3(size, size, size);
		}
	}
}
