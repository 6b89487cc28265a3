/*
 * Scene component that wraps a Room. On Start it links Room.Self to its own object. It enumerates
 * the objects under its Floor child, finds the A1 field, asks child VariableDecoration components
 * to generate, and maps door fields to pathfinding grid positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Selnotor.Ghostcontrol.Management;

using Garvetra.Core;
using Garvetra.Helper;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Entities
{
    public class RoomEntity : MonoBehaviour, IEnumerable<GameObject>
    {
        public Room Data;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Start()
        {
            Data.Self = gameObject;
        }

        public void GenerateDecoration()
        {
            foreach (Transform child in transform)
            {
                var dec = child.GetComponent<VariableDecoration>();
                if (dec != null)
                {
                    dec.GenerateChildren();
                }
            }
        }

        /// <summary>
        /// Searches only the direct children of Floor for the name A1, and throws when none
        /// matches.
        /// </summary>
        public GameObject GetA1()
        {
            var floorNode = transform.FindChild("Floor").gameObject;
            for (int c = 0; c < floorNode.transform.childCount; c++)
            {
                if (floorNode.transform.GetChild(c).name == "A1")
                {
                    return floorNode.transform.GetChild(c).gameObject;
                }
            }
            throw new Exception("Could not find A1");
        }

        /// <summary>
        /// Snapshots Floor's direct children into a list at call time, so later hierarchy changes
        /// do not affect the enumeration; a missing Floor child fails before any list is built.
        /// </summary>
        public IEnumerator<GameObject> GetEnumerator()
        {
            var floorNode = transform.FindChild("Floor").gameObject;
            var allFields = new List<GameObject>();
            for (int c = 0; c < floorNode.transform.childCount; c++)
            {
                allFields.Add(floorNode.transform.GetChild(c).gameObject);
            }

            return allFields.GetEnumerator();
        }

        public Dictionary<Vector2i, Direction> GetRoomDoors()
        {
            var doors = new Dictionary<Vector2i, Direction>();
            for (var r = 'A'; r < 65 + Data.Dimensions.Y; r++)
            {
                for (var c = 1; c <= Data.Dimensions.X; c++)
                {
                    // The lookup path requires this object to sit under a root object named Level.
                    // Keys are grid fields derived from world positions, so two doors on the same
                    // grid field make Add throw.
                    string roomName = "Level/" + name + "/Floor/" + r.ToString() + c.ToString();
                    var field = GameObject.Find(roomName);
                    var grid = GameManager.Pathfinding.PositionToField(field.transform.position);
                    var door = field.GetComponent<Door>();
                    if (door != null)
                    {
                        doors.Add(grid, door.Direction);
                    }
                }
            }

            return doors;

        }
    }
}
