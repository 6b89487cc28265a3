/*
 * Makes its own game object active when the component starts.
 */
using UnityEngine;

public class PlatformSpecificToggle : MonoBehaviour {

    public bool DisableOnWindowsMetro;

    void Start () {
        gameObject.SetActive(true);
    }
}
