// Stands in for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Snaps the transform and everything under it to whole pixels.</summary>
	public static void MakePixelPerfect(Transform t)
	{
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), pos.z);
		for (int i = 0; i < t.childCount; ++i) MakePixelPerfect(t.GetChild(i));
	}

	/// <summary>Tells the widgets under the object that it has a new parent. Widgets here keep no reference to their panel, so there is nothing to refresh.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
	}
}
