/*
 * Registers the door in the game manager's shared door collection on Start and removes it when
 * destroyed; registering also applies the initial open state through the Open setter.
 */
using Selnotor.Ghostcontrol.Management;

using Garvetra.Core;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Entities
{
    public class Door : MonoBehaviour
    {
        public Direction Direction;
        public bool GhostsOnly;

        public bool DoorInitiallyOpen = true;

        public tk2dSprite DoorSprite;

        public bool Destroyed;

        private bool _open;

        public bool Open
        {
            get
            {
                return _open;
            }
            set
            {
                _open = value;
                if (DoorSprite != null)
                {
                    // The sprite renders only while the door is closed; with no sprite assigned,
                    // only the flag changes.
                    DoorSprite.renderer.enabled = !_open;
                }
            }
        }

        private void OnDestroy()
        {
            GameManager.Doors.Remove(this);
        }

        // Use this for initialization
        private void Start()
        {
            GameManager.Doors.Add(this);
            Open = DoorInitiallyOpen;
        }

    }
}
