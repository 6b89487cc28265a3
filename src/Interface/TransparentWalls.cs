/*
 * A marker component with no members; RequireComponent makes Unity add a tk2dSprite to the same
 * object.
 */
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;

using Garvetra.Core;
using Garvetra.Helper;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    [RequireComponent(typeof(tk2dSprite))]
    public class TransparentWalls : MonoBehaviour
    {
    }

}
