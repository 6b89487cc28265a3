/*
 * Destroys whichever GameObject is passed in, since the parameter shadows the component's own
 * gameObject.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    [RequireComponent(typeof (GameObject))]
    public class DestroyYourself : MonoBehaviour
    {
        public void ElectrifiedFinished(GameObject gameObject)
        {
            Destroy(gameObject);
        }
    }
}
