// Stands in for NGUI's example DragDropContainer, with the game's useParent: marks a collider that dragged items can be dropped on.
using UnityEngine;

public class DragDropContainer : MonoBehaviour
{
	/// <summary>The drop target is the collider's parent rather than the collider's own object.</summary>
	public bool useParent;
}
