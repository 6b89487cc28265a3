/*
 * Manages the team's presence in the HQ scene. Update resets firstCall whenever another scene is
 * active. On the first frame in HQ it runs EnterHQ, hides the team selector, places the team and
 * makes all rooms visible; at night it lights every unlit room each frame. updateTeam rebuilds
 * BattleManager.Hunters from up to three active hunters at fixed positions per HQ, and
 * InitiateDeskHunter shows the first two as desk or couch figures or through their own renderer.
 * randomMove and MoveToField send a hunter to a random nearby field, and emptyTraps turns
 * ectopoints held in traps into HQ ectoplasma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class HQBackgroundActivityManager
    {
        /// <summary>
        /// Instantiated HQ figures. InitiateDeskHunter recreates them and DeleteDeskHunter destroys
        /// them.
        /// </summary>
        public GameObject deskHunter;
        public GameObject couchHunter;
        /// <summary>
        /// True until the first Update in HQ has done its setup; leaving the scene sets it again so
        /// the next entry repeats the setup.
        /// </summary>
        public bool firstCall = true;

        public void Update ()
        {
			if(GameManager.SceneManager.CurrentScene != SceneManager.Scene.HQ)
			{
				firstCall = true;
				return;
			}

            if (firstCall) {

                // EnterHQ runs before updateTeam, so emptyTraps reads the hunters that were in
                // BattleManager.Hunters before the list is rebuilt.
                EnterHQ ();

                (GameManager.GuiReference.Team.TeamSelector).gameObject.SetActive (false);

                firstCall = false;

                updateTeam ();

                foreach (var room in GameManager.Level.GetRooms()) {
                    room.Data.IsVisible = true;
                }
            }

            if (GameManager.GameTimeSimulator.IsNighttime) {

                // Only unlit rooms are changed, and this runs on every night frame.
                foreach (var room in GameManager.Level.GetRooms().Where (room => !room.Data.IsLit)) {
                    room.Data.IsLit = true;
                }
            }
        }

        public void updateTeam ()
        {
            // The team is not rebuilt while a battle is running.
            if (GameManager.ContainsState (GameManager.GameState.Battle)) {
                return;
            }

            // One position per team slot, indexed like the hunters. Only HQ ids 0, 1 and 2 are
            // handled; any other id throws.
            Vector2i[] hunterPositions = new Vector2i[3];

            switch (GameManager.CurrentHQID) {
                case 0:
                    // not adjustable, ugly
                    hunterPositions [1] = new Vector2i (31, 47); 
                    hunterPositions [2] = new Vector2i (32, 50); 
                    hunterPositions [0] = new Vector2i (32, 42); 
                    break;
                case 1:
                    hunterPositions [0] = new Vector2i (37, 51);
                    hunterPositions [1] = new Vector2i (36, 42);
                    hunterPositions [2] = new Vector2i (27, 49);
                    break;
                case 2:
                    hunterPositions [0] = new Vector2i (28, 48);
                    hunterPositions [1] = new Vector2i (44, 50);
                    hunterPositions [2] = new Vector2i (41, 59);
                    break;
                default:
                    throw new ArgumentOutOfRangeException ("HQ in backgroundactivitymanager index not found");
            }

            // Old hunters are deselected and hidden before the list is cleared, so hunters who
            // leave the team do not stay visible.
            foreach (var hunter in GameManager.BattleManager.Hunters) {
                hunter.hunter.Selected = false;
                hunter.Gameobject.renderer.enabled = false;
            }

            GameManager.BattleManager.Hunters.Clear ();

            DeleteDeskHunter ();

            // only add active hunters (temporary created team for allies is read at initial state)

            List<Selnotor.Ghostcontrol.Management.Hunter> hunters = GameManager.ActiveHunters();

            // The break at i > 2 limits the team to indices 0..2, which match the three positions.
            for (int i = 0; i < hunters.Count; i++) {
                if (i > 2) {
                    break;
                }

                Hunter hunterData = hunters [i];
                hunterData.Index = i;

                // Only the third hunter is drawn here; InitiateDeskHunter decides, per HQ, whether
                // the first two are drawn.
                if (i != 2) {
                    hunterData.Gameobject.renderer.enabled = false;
                } else {
                    hunterData.Gameobject.renderer.enabled = true;
                }
                hunterData.hunter.Selected = false;
                hunterData.hunter._isWalking = false;
                hunterData.hunter.HideAPDisplay ();
                
                hunterData.hunter.Lifebar.gameObject.SetActive(false);
                hunterData.hunter.Lifebar2.gameObject.SetActive(false);

                HunterGUI guiReference = GameManager.GuiReference.Team.HunterGUIByIndex(hunterData.Index);

                guiReference.AP1.gameObject.SetActive(false);
                guiReference.AP1Frame.gameObject.SetActive(false);
                guiReference.AP2.gameObject.SetActive(false);
                guiReference.AP2Frame.gameObject.SetActive(false);

                // The hunter must be added before SpawnHunter and before Hunters[i] is read,
                // because the list was cleared and index i follows the order of adds.
                GameManager.BattleManager.Hunters.Add (hunterData);
                GameManager.BattleManager.SpawnHunter (hunterPositions [i], i);


                GameManager.BattleManager.Hunters [i].hunter.SetCorrectIdleAnimation (GameMechanics.Hunter.BattleStance.Idle, true, true);




                // Runs once per added hunter, so the figures are recreated from the team built so
                // far; after the loop they match the final first two hunters.
                InitiateDeskHunter ();

                hunterData.UpdateIcons();
            }
            GameManager.GuiReference.Team.ShowHunters();
        }


        /// <summary>
        /// Moves at most one hunter per call: the loop stops at the first hunter for which
        /// randomMove starts a move, and nothing moves while NPCActive is set. SecondHQ and ThirdHQ
        /// do the same.
        /// </summary>
        private void FirstHQ ()
        {
            if (GameManager.ContainsState (GameManager.GameState.NPCActive)) {
                return;
            }

            foreach (Hunter hunter in GameManager.BattleManager.Hunters) {
                if (randomMove (hunter)) {
                    break;
                }

            }
        }

        private void SecondHQ ()
        {
            if (GameManager.ContainsState (GameManager.GameState.NPCActive)) {
                return;
            }

            foreach (Hunter hunter in GameManager.BattleManager.Hunters) {
                if (randomMove (hunter)) {
                    break;
                }

            }
        }

        private void ThirdHQ ()
        {
            if (GameManager.ContainsState (GameManager.GameState.NPCActive)) {
                return;
            }

            foreach (Hunter hunter in GameManager.BattleManager.Hunters) {
                if (randomMove (hunter)) {
                    break;
                }

            }
        }

        public void EnterHQ ()
        {
            // The tutorial is hidden only when the HQ has already been visited once.
            if (!GameManager.Statistics.FirstVisitHQ) {
                GameManager.GuiReference.Tutorial.Hide();
            }

			emptyTraps();

            GameManager.GuiReference.MainGui.HideFuelBar (); // klappt nur weil selected = false am anfang ist
        }

        public void LeaveHQ ()
        {
            DeleteDeskHunter ();
        }

        /// <summary>
        /// For hunter 0, HQ 0 spawns an animated desk figure at field (30,46), while HQ 1 and 2
        /// show the hunter's own renderer. For hunter 1, HQ 0 and 1 spawn a couch figure whose
        /// animation depends on gender and facing, and HQ 2 shows the renderer. Unknown HQ ids
        /// throw.
        /// </summary>
        public void InitiateDeskHunter ()
        {
            // Old figures are destroyed first so repeated calls do not stack copies.
            DeleteDeskHunter ();

            if (GameManager.BattleManager.Hunters.Count > 0) {
                switch (GameManager.CurrentHQID) {
                    case 0:
                        Vector3 pos = GameManager.Pathfinding.FieldToPosition (new Vector2i (30, 46), false);

                        deskHunter = (GameObject)UnityEngine.Object.Instantiate (GameManager.PrefabManager.HQHunter, pos, Quaternion.identity);

                        tk2dSpriteAnimator animator = deskHunter.GetComponent<tk2dSpriteAnimator> ();
                        animator.Play ();
                        break;
                    case 1:
                        GameManager.BattleManager.Hunters [0].Gameobject.renderer.enabled = true;
                        break;
                    case 2:
                        GameManager.BattleManager.Hunters [0].Gameobject.renderer.enabled = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException ("HQ in backgroundactivitymanager index not found");
                }
            }

            if (GameManager.BattleManager.Hunters.Count > 1) {
                switch (GameManager.CurrentHQID) {
                    case 0:
                        Vector3 pos = GameManager.Pathfinding.FieldToPosition (new Vector2i (33, 51), false);

                        couchHunter = (GameObject)UnityEngine.Object.Instantiate (GameManager.PrefabManager.HQHunter, pos, Quaternion.identity);

                        if (GameManager.BattleManager.Hunters [1].Profile.Gender == Gender.Male) {
                            couchHunter.GetComponent<tk2dSpriteAnimator> ().Play ("CouchHunter_male_s");
                        } else {
                            couchHunter.GetComponent<tk2dSpriteAnimator> ().Play ("CouchHunter_female_s");
                        }
                        break;
                    case 1:
                        pos = GameManager.Pathfinding.FieldToPosition (new Vector2i (32, 44), false);

                        couchHunter = (GameObject)UnityEngine.Object.Instantiate (GameManager.PrefabManager.HQHunter, pos, Quaternion.identity);

                        if (GameManager.BattleManager.Hunters [1].Profile.Gender == Gender.Male) {
                            couchHunter.GetComponent<tk2dSpriteAnimator> ().Play ("CouchHunter_male_e");
                        } else {
                            couchHunter.GetComponent<tk2dSpriteAnimator> ().Play ("CouchHunter_female_e");
                        }
                        break;
                    case 2:
                        GameManager.BattleManager.Hunters [1].Gameobject.renderer.enabled = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException ("HQ in backgroundactivitymanager index not found");
                }
            }
        }

        public void DeleteDeskHunter ()
        {
            UnityEngine.Object.Destroy (deskHunter);
            UnityEngine.Object.Destroy (couchHunter);
        }

        /// <summary>
        /// Returns true only if MoveToField started a move; any exception makes it return false
        /// with no movement.
        /// </summary>
        private bool randomMove (Hunter currentHunter)
        {
            try {
                Vertex<VertexData> currentVertex;
             
                if (!GameManager.Pathfinding.FieldPositionToVertex (currentHunter.Position.data.GridPosition, out currentVertex)) {
                    return false;
                }

                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData> (PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                FilterVertex<VertexData> targetVertexFilter = new FilterVertex<VertexData> (PathFindingFilter.VertexFilterBlockAll);

                // Gathers fields reachable within 5 steps through the wall and decoration filter.
                List<Vertex<VertexData>> vertices = GameManager.Pathfinding.Graph.BreadthFirstSearch (currentVertex, 5, edgeFilter, targetVertexFilter);

                if (vertices.Count == 0) {
                    return false;
                }

                // Random order, then candidates are taken from the front one by one until a
                // MoveToField call succeeds.
                Collections.Shuffle (vertices);

                while (true) {
                    if (vertices.Count == 0) {
                        return false;
                    }

                    Vertex<VertexData> currentTarget = vertices [0];
                    vertices.RemoveAt (0);

                    // The hunter's own field is skipped. If it was the last candidate, the loop
                    // breaks and the method returns false.
                    if (currentTarget.data.GridPosition.X == currentHunter.Position.data.GridPosition.X && currentTarget.data.GridPosition.Y == currentHunter.Position.data.GridPosition.Y) {
                        if (vertices.Count == 0) {
                            break;
                        } else {
                            continue;
                        }
                    }

                    // apparently we did not break above and thus the first element is not the hunter - we move

                    if (MoveToField (currentHunter, currentTarget.data.GridPosition)) {
                        return true;
                    }
                }

            } catch (Exception) {
                // Do nothing - simply return false and do not move
                return false;
            }
            return false;
        }

        /// <summary>
        /// Vertices are looked up by "X,Y" keys and joined by A* with a limit of 10. When no path
        /// is found, a sound plays, Waiting is removed and the method returns false.
        /// </summary>
        public bool MoveToField (Hunter currentHunter, Vector2i target)
        {

            Vertex<VertexData> from = GameManager.Pathfinding.Graph.FindFirst (currentHunter.Position.data.GridPosition.X + "," + currentHunter.Position.data.GridPosition.Y);
            Vertex<VertexData> to = GameManager.Pathfinding.Graph.FindFirst (target.X + "," + target.Y);
      
            FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData> (PathFindingFilter.EdgeFilterBlockAll);
            FilterVertex<VertexData> targetVertexFilter = new FilterVertex<VertexData> (PathFindingFilter.VertexFilterBlockAll);


            try {
                currentHunter.hunter.Path = GameManager.Pathfinding.Graph.AStar (from, to, 10, edgeFilter, targetVertexFilter, GameManager.Pathfinding.ManhattanHeuristic);
            } catch (PathNotFoundException) {
                GameManager.AudioSource.PlayOneShot (GameManager.SoundManager.PathNotFoundSound, GameManager.SoundManager.SoundEffectVolume);
                GameManager.RemoveState (GameManager.GameState.Waiting);
                return false;
            }

            // NPCActive is added here, and FirstHQ and the others stay idle until it is removed.
            // The hunter's blocking entry moves straight to the path's last node, before any
            // animation.
            currentHunter.hunter._currentNodeIndex = 0;
            GameManager.AddState (GameManager.GameState.NPCActive);

            currentHunter.Position.data.BlockedByHunter.RemoveWhere (i => i == currentHunter.Index);
            currentHunter.Position = currentHunter.hunter.Path [currentHunter.hunter.Path.Count - 1];
            currentHunter.Position.data.BlockedByHunter.Add (currentHunter.Index);

            // Only the first path node is tweened to, over 0.5 seconds, with OnNodeFinishedHQ as
            // the completion message. The index in the tween name keeps each hunter's tween
            // separate.
            iTween.MoveTo (currentHunter.hunter.gameObject, iTween.Hash ("position", GameManager.Pathfinding.FieldToPosition (currentHunter.hunter.Path [0].data.GridPosition, false), "name", "HQHunterMovement" + currentHunter.Index, 
            "time", 0.5f, "oncomplete", "OnNodeFinishedHQ", "easetype", iTween.EaseType.linear));
            return true;
        }


		public void emptyTraps()
		{
			// Counts the traps that held ectopoints.
			int anzahlGefundeneFallen = 0;

			List<Selnotor.Ghostcontrol.Inventory.Trap> allTraps = new List<Selnotor.Ghostcontrol.Inventory.Trap>();

			// Hunters are deselected while their inventory traps are collected; the car
			// inventory's traps are added afterward.
			foreach(var hunter in GameManager.BattleManager.Hunters) {
				hunter.hunter.Selected = false;

				allTraps.AddRange(hunter.Profile.Inventory.Contents.Where(kv => kv.Value is Selnotor.Ghostcontrol.Inventory.Trap).Select(kv => kv.Value).Cast<Selnotor.Ghostcontrol.Inventory.Trap>());    
			} 

			// add car traps
			allTraps.AddRange(GameManager.CarInventory.Contents.Where(kv => kv.Value is Selnotor.Ghostcontrol.Inventory.Trap).Select(kv => kv.Value).Cast<Selnotor.Ghostcontrol.Inventory.Trap>());

			foreach(var trap in allTraps) {
				// Only traps with positive points are credited and reset. For example, traps
				// holding 5 and 0 points give 5 ectoplasma and a count of 1.
				if(trap.collectedEctopoints > 0) {
					anzahlGefundeneFallen++;
					GameManager.CurrentHQ.GainEctoplasma(trap.collectedEctopoints);
					trap.Reset();
				}
			}

			// The battle log line is written only when at least one trap was emptied, and it ends
			// with the count.
			if(anzahlGefundeneFallen > 0) {
				GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogEmptiedTraps") + " " + anzahlGefundeneFallen + ".", Color.green);
			}
		}
    }
}
