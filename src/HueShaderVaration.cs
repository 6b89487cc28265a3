using UnityEngine;

/// <summary>
/// Marks a decoration whose colour may be hue-shifted when VariableDecoration shows it
/// </summary>
public class HueShaderVaration : MonoBehaviour
{
}
