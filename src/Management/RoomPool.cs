/*
 * Builds the in-memory list of room templates from the Rooms table of the game database. Load
 * reads each row's ID, type, style and size. ParsePattern turns the row's text grid into the
 * room's two-dimensional Pattern of entity types. Callers read the result through the public rooms
 * list.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Entities;
using SimpleSQL;
using Garvetra.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Management
{
    public class RoomPool
    {
        #region Constructors

        // cstor
        public RoomPool ()
        {
            // Starts empty; the list stays empty until Load is called.
            rooms = new List<Room>(0);
        }

        #endregion

        public void Load ()
        {
            // Clearing first makes each Load call replace the rooms rather than add to them.
            rooms.Clear();

            SimpleDataTable data = GameManager.GameDb.QueryGeneric("SELECT * FROM Rooms");

            foreach (SimpleDataRow row in data.rows)
            {
                Room room = new Room();
                room.ID = row.Get<int>("RoomID");
                room.RoomType = row.Get<string>("Type");
                room.RoomStyle = row.Get<string>("Style");
                room.RoomSize = row.Get<string>("Size");
                ParsePattern(row.Get<string>("Pattern"), room);

                this.rooms.Add(room);
            }
        }

        #region Parsing

        /// <summary>
        /// Tokens are split on single spaces, so two spaces in a row give an empty token that
        /// counts as a column but matches no case. Example: "FF DN" and "XX WE" on two lines give
        /// Dimensions (2, 2), Pattern[1,0] = DoorNorth and Pattern[1,1] = WindowEast.
        /// </summary>
        private static void ParsePattern (string pattern, Room room)
        { 
            string[] lines = pattern.Split( new[] {Environment.NewLine}, StringSplitOptions.None);
            int lineCount = lines.Length;
            // The width comes from the first line only, so every line is expected to have as many
            // tokens as the first.
            int columnCount = lines[0].Trim().Split(new[] { ' ' }).Length;

            room.Dimensions = new Vector2i(columnCount, lineCount);
            // Runs after Dimensions is set and before any cell is written.
            room.SizePattern();
            
            for (int i = 0; i < lines.Length; i++)
            {
                string[] arg = lines[i].Trim().Split(' ');

                for (int j = 0; j < arg.Length; j++)
                {
                    // Pattern is indexed [column, row]; any unknown token leaves its cell
                    // unchanged.
                    switch (arg[j])
                    {
                        case "XX": room.Pattern[j, i] = Room.EntityType.Nothing; break;
                        case "FF": room.Pattern[j, i] = Room.EntityType.Floor; break;
                        case "DN": room.Pattern[j, i] = Room.EntityType.DoorNorth; break;
                        case "DE": room.Pattern[j, i] = Room.EntityType.DoorEast; break;
                        case "DS": room.Pattern[j, i] = Room.EntityType.DoorSouth; break;
                        case "DW": room.Pattern[j, i] = Room.EntityType.DoorWest; break;
                        case "WN": room.Pattern[j, i] = Room.EntityType.WindowNorth; break;
                        case "WE": room.Pattern[j, i] = Room.EntityType.WindowEast; break;
                        case "WS": room.Pattern[j, i] = Room.EntityType.WindowSouth; break;
                        case "WW": room.Pattern[j, i] = Room.EntityType.WindowWest; break;
                    }
                }
            }
        }

        #endregion

        #region Properties

        public List<Room> rooms;

        #endregion
    }
}
