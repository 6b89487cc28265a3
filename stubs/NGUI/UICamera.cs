// Stands in for NGUI's UICamera: the event camera; its statics tell the receivers of a mouse event which camera, touch and hit it came from.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Camera that sent the current event.</summary>
	public static Camera currentCamera;

	/// <summary>Mouse button of the current event: -1 left, -2 right, -3 middle.</summary>
	public static int currentTouchID = -1;

	/// <summary>Last raycast hit under the mouse.</summary>
	public static RaycastHit lastHit;

	void Awake()
	{
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}
}
