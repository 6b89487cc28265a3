// Stands in for NGUI's UIButton: the component that marks a clickable button; the game only refers to its object.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
