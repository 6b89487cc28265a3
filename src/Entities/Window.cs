/*
 * Tags an object as a window facing one Direction.
 */
using UnityEngine;
using Garvetra.Core;

namespace Selnotor.Ghostcontrol.Entities
{
    public class Window : MonoBehaviour
    {
        public Direction Direction;
    }
}
