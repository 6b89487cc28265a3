/*
 * On Start, shows one name picked at random from SpriteNames on the required tk2dSprite;
 * SpriteNames must hold at least one name.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    [RequireComponent(typeof (tk2dSprite))]
    public class RandomizeSprite : MonoBehaviour
    {
        public string[] SpriteNames;
        // Use this for initialization
        private void Start()
        {

            var sprite = GetComponent<tk2dSprite>();
            sprite.SetSprite(SpriteNames[Random.Range(0, SpriteNames.Length)]);
        }
    }
}
