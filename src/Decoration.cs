using UnityEngine;

/// <summary>
/// One job - to be a placeholder for a gameobject.
/// </summary>
public class Decoration : MonoBehaviour
{
    public GameObject[] BlockedFields;

    /// <summary>
    /// The inspector limits Probability and ColorShiftProbability to the range 0 to 1.
    /// </summary>
    [Range(0,1)]
    public float Probability = 1f;

    [Range(0, 1)]
    public float ColorShiftProbability = 1f;
}
