/*
 * Turns the mesh renderer off once the game is playing, so the object shows only while editing.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Editor
{
   [RequireComponent (typeof(MeshRenderer))]
   public class HideAtRuntime : MonoBehaviour
   {
      // Use this for initialization
      void Start()
      {
         renderer.enabled = !Application.isPlaying;
      }
   }
}
