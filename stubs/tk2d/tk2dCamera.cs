// Stands in for 2D Toolkit's tk2dCamera: keeps the zoom factor of the camera it sits on.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	[SerializeField] float zoomFactor = 1f;

	public float ZoomFactor
	{
		get { return zoomFactor; }
		set { zoomFactor = value; }
	}
}
