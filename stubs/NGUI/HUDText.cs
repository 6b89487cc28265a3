// Stands in for NGUI's HUDText add-on: each Add puts a coloured label under its object that stays for the given time.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject entry = new GameObject("HUDText");
		entry.layer = gameObject.layer;
		entry.transform.parent = transform;
		entry.transform.localPosition = Vector3.zero;
		UILabel label = entry.AddComponent<UILabel>();
		label.text = obj != null ? obj.ToString() : "";
		label.color = c;
		Destroy(entry, stayDuration);
	}
}
