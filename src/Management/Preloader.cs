/*
 * Starts loading the scene named Game asynchronously as soon as this component starts.
 */
using System.Collections;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class Preloader : MonoBehaviour
    {
        // Use this for initialization
        private IEnumerator Start()
        {
            yield return Application.LoadLevelAsync("Game");
        }
    }
}
