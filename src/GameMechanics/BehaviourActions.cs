/*
 * Runs the ghost NPCs' battle actions: random roaming, attacking or approaching hunters, fleeing,
 * damaging destroyable decoration, spawning another ghost, teleporting, and walking to a room's
 * door to work the light. Every method reads the shared pathfinding grid and graph through
 * GameManager, and acts through BattleManager and the ghost's Profile. Movement candidates come
 * from a breadth-first search capped by movement points. They are shuffled and tried in order
 * until MoveToField accepts one or the ghost teleports onto a free field. When a ghost is placed
 * directly, its ID moves from the old field's BlockedByEntity set to the new one so occupancy
 * stays in step. Turn end is signalled by removing the NPCActive state and by spending the
 * Profile's action or movement points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Entities;
using Garvetra.Helper;
using Garvetra.Core;
using Garvetra.DataStructures;
using Garvetra.Pathfinding.Core;
using Random = UnityEngine.Random;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.GameMechanics{
/// <summary>
/// Holds no fields; every method works on the ghost passed in and on the global GameManager state,
/// so one instance can serve any number of ghosts.
/// </summary>
public class BehaviourActions{

    //********************** GHOST BEHAVIOR + ACTIONS *********************************

    public void useLight(Vector2i FieldPosition){
        // The grid is indexed row first, [Y][X]; the light is used only when the object on that
        // field carries a Door component, otherwise nothing happens.
        if(GameManager.Pathfinding.Grid[FieldPosition.Y][FieldPosition.X].GetComponent<Door>() != null){
            GameManager.BattleManager.UseLight(FieldPosition);
        }
    }
    public void useDoor(Vector2i FieldPosition, bool onlyOpen = false, bool onlyClose = false){
        //Wahrscheinlichkeit, dass die Tür geöffnet durch einen Tür geschlossen wurde -> 40 Prozent.
        if(UnityEngine.Random.Range (1, 101) > 60) {
            GameManager.BattleManager.UseDoor(FieldPosition, true, onlyOpen, onlyClose);
        }
    }
    /// <summary>
    /// Picks a random reachable field and either teleports there or walks there; on every early
    /// exit the ghost's MPs are set to 0 and NPCActive is removed so the turn can move on.
    /// </summary>
    public void RandomMove(Vector2i FieldPosition, BasicGhost currentGhost)
    {
        try {
            Vertex<VertexData> currentNode;
            // Without a graph vertex for the ghost's field, no search can start, so the move is
            // abandoned without spending an AP.
            if (!GameManager.Pathfinding.FieldPositionToVertex(FieldPosition, out currentNode))
            {
                GameManager.RemoveState(GameManager.GameState.NPCActive);
                currentGhost.Profile.CurrentMPs = 0;
                return;
            }
            var filter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
            var vFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
            // Collects the vertices reachable within the full movement points, with walls,
            // decoration and occupied vertices blocked by the two filters.
            var preCalc = GameManager.Pathfinding.Graph.BreadthFirstSearch(currentNode, currentGhost.Profile._movementPoints, filter, vFilter);
            // No reachable field still costs the action: MPs go to 0 and one AP is spent.
            if (preCalc.Count == 0)
            {
                GameManager.RemoveState(GameManager.GameState.NPCActive);
                currentGhost.Profile.CurrentMPs = 0;
                currentGhost.Profile.ConsumeAP();
                return;
            }
            // Shuffling is what makes the move random, since both the teleport branch and the
            // walking loop take the first acceptable entry.
            preCalc.Shuffle();
            // One AP is spent to buy a fresh pool of MPs before any movement is tried.
            currentGhost.Profile.ConsumeAP();
            currentGhost.Profile.RefreshMP();

            // Teleporting ghosts skip walking and land on the first shuffled field that holds no
            // ghost, no living hunter and no blocking decoration.
            if (currentGhost.Profile.Abilities.Any(a => a.Suffix.Equals("Teleporting")))
            {
                foreach (Vertex<VertexData> node in preCalc)
                {
                    if (!GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(node.data.GridPosition))
                        && !GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.Equals(node.data.GridPosition) && !t.Profile.isDead)
                        && !node.data.BlockedByDecoration.Any())
                    {
                        // The teleport effect is spawned only when hunters can see the ghost; it
                        // sits 0.01 further along z than the ghost and is destroyed after 0.6
                        // seconds.
                        if (currentGhost.Profile.IsSighted)
                        {
                            Vector3 spawnPointEffekt = new Vector3(currentGhost.Profile.gameObject.transform.position.x, currentGhost.Profile.gameObject.transform.position.y, currentGhost.Profile.gameObject.transform.position.z);
                            spawnPointEffekt.z = spawnPointEffekt.z + 0.01f;
                            GameObject temp = (GameObject)UnityEngine.Object.Instantiate(GameManager.PrefabManager.Teleport, spawnPointEffekt, Quaternion.identity);
                            UnityEngine.Object.Destroy(temp, 0.6f);
                        }
                        // The old field must drop the ghost's ID before FieldPosition is replaced,
                        // or that field would stay marked as occupied.
                        currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                        currentGhost.FieldPosition = node.data;
                        currentGhost.FieldPosition.BlockedByEntity.Add(currentGhost.ID);
                        currentGhost.Profile.gameObject.transform.position = GameManager.Pathfinding.FieldToPosition(node.data.GridPosition);
                        Vector3 tmpPos = currentGhost.Profile.gameObject.transform.position;
                        currentGhost.Profile.gameObject.transform.position = tmpPos;
                        // Passing true tells the Profile the move is complete, as it would be at
                        // the end of a walked path.
                        currentGhost.Profile.OnPathFinished(true);
                        return;
                    }
                    vFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
                }
            }
            // Takes candidates one by one from the front of the shuffled list; the loop ends by
            // break only once the list is empty, or by return once a move starts.
            while (true)
            {
                if (preCalc.Count == 0)
                {
                    GameManager.RemoveState(GameManager.GameState.NPCActive);
                    currentGhost.Profile.CurrentMPs = 0;
                    break;
                }
                Vertex<VertexData> target = preCalc[0];
                preCalc.RemoveAt(0);
                // In the tutorial level this one grid position is never chosen as a random target.
                if (GameManager.BattleManager.tutorialLevel && target.data.GridPosition.Equals(new Vector2i(36, 54)))
                {
                    continue;
                }

                // The ghost's own field is in the search result and is never a valid target; if it
                // was the last candidate the turn ends here.
                if (target.data.GridPosition.X == currentGhost.FieldPosition.GridPosition.X && target.data.GridPosition.Y == currentGhost.FieldPosition.GridPosition.Y)
                {
                    if (preCalc.Count == 0)
                    {
                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                        currentGhost.Profile.CurrentMPs = 0;
                        break;
                    }
                    continue;
                }

                // A TeaRex target is rejected unless all eight fields around it are usable.
                if (currentGhost.Profile.ghostType == GhostType.TeaRex && TrexCheckPositions(target)){
                        continue;
                    }

                SpecialGround ss=GameManager.Pathfinding.Grid[target.data.GridPosition.Y][target.data.GridPosition.X].GetComponent<SpecialGround>();
                // Electrified ground is never chosen as a random target.
                if (ss != null && ss.Ground == SpecialGround.GroundType.electrified){continue;}

                // Fields on layer 0 are skipped; MoveToField gets a budget of movement points plus
                // one and returns true once a path is accepted, which ends the method.
                if (GameManager.Pathfinding.Grid[target.data.GridPosition.Y][target.data.GridPosition.X].layer != 0 && currentGhost.Profile.MoveToField(FieldPosition, target.data.GridPosition, currentGhost.Profile._movementPoints + 1, filter, vFilter))
                {
                    return;
                }
            }
            // Reached only when no candidate worked: MPs are zeroed, one more AP is spent and the
            // NPC turn is released.
            currentGhost.Profile.CurrentMPs = 0;
            currentGhost.Profile.ConsumeAP();
            GameManager.RemoveState(GameManager.GameState.NPCActive);
        } catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns true when the node is unsuitable for a TeaRex, that is when any of the eight
    /// surrounding fields is missing from the grid, lies on layer 0, or holds a ghost that is not a
    /// TeaRexling.
    /// </summary>
    public bool TrexCheckPositions(Vertex<VertexData> node) {
        var neighbourList = new List<Vector2i>();
        bool gotHit = false;
        // The eight offsets are the four diagonals (±1, ±1) plus (0, ±2) and (±2, 0); the same
        // pattern serves as "neighbours" in attackBuilding, spawnGhost and Burn.
        neighbourList.Add(new Vector2i(node.data.GridPosition.X + 1, node.data.GridPosition.Y + 1));
		neighbourList.Add(new Vector2i(node.data.GridPosition.X - 1, node.data.GridPosition.Y + 1));
		neighbourList.Add(new Vector2i(node.data.GridPosition.X + 1, node.data.GridPosition.Y - 1));
		neighbourList.Add(new Vector2i(node.data.GridPosition.X - 1, node.data.GridPosition.Y - 1));
        neighbourList.Add(new Vector2i(node.data.GridPosition.X , node.data.GridPosition.Y + 2)); //up
		neighbourList.Add(new Vector2i(node.data.GridPosition.X + 2, node.data.GridPosition.Y));
		neighbourList.Add(new Vector2i(node.data.GridPosition.X, node.data.GridPosition.Y - 2));
		neighbourList.Add(new Vector2i(node.data.GridPosition.X - 2 , node.data.GridPosition.Y));
        foreach (Vector2i currentField in neighbourList) {
            if(GameManager.Pathfinding.Grid[currentField.Y][currentField.X] == null || GameManager.Pathfinding.Grid[currentField.Y][currentField.X].layer == 0 || GameManager.BattleManager.Ghosts.Any(ghost => ghost.FieldPosition.GridPosition.Equals(currentField) && !(ghost.Profile.ghostType == GhostType.TeaRexling))) {
                gotHit = true;
                break;
            }
        }

        if (gotHit) {
            return true;
        }
        return false;

    }
	/// <summary>
	/// Returns true when the ghost attacks directly or has set off on a path towards a hunter, and
	/// false when no hunter is in range or no path exists. With asCloseAsPossible set, the direct
	/// attack and the trimming of the path are both skipped.
	/// </summary>
	public bool ApproachAndAttack(Vector2i FieldPosition, BasicGhost currentGhost, bool asCloseAsPossible = false)
	{
		Management.Hunter currentHunter;
		// A hunter within attack reach plus 2 and in sight is attacked at once, without moving.
		if (!asCloseAsPossible && currentGhost.Profile.checkIfHunterNearbyAndInSight(currentGhost.Profile._attackReach + 2, out currentHunter))
		{
			currentGhost.Attack(currentHunter);
			return true;
		}
		var tmp = currentGhost.Profile._movementPoints;
		// The search radius covers a full move plus the attack reach with slack: 5 MPs and reach 1
		// give 5 + 1 + 1 + 3 = 10.
		if (currentGhost.Profile.checkIfHunterNearbyAndInSight(tmp + 1 + currentGhost.Profile._attackReach + 3, out currentHunter, false))
		{
			var filterEdge = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
			var filterVertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
			// Graph vertices are looked up by an "X,Y" string key built from the grid position.
			var source = GameManager.Pathfinding.Graph.FindFirst(currentGhost.FieldPosition.GridPosition.X + "," + currentGhost.FieldPosition.GridPosition.Y);
			var target = GameManager.Pathfinding.Graph.FindFirst(currentHunter.Position.data.GridPosition.X + "," + currentHunter.Position.data.GridPosition.Y);
            // A missing source or target vertex, or a target at grid (0, 0), gives up without
            // spending any points.
            if (source == null || target == null || target.data.GridPosition.X == 0 && target.data.GridPosition.Y == 0)
            {
                return false;
            }
		    try {
				// The vertex filter blocks everything except the hunter, so the hunter's own field
				// can be the end of the path; a PathNotFoundException means no route and returns
				// false.
				currentGhost.Profile.Path = GameManager.Pathfinding.Graph.AStar(source, target, 10, filterEdge, filterVertex, GameManager.Pathfinding.ManhattanHeuristic);
			} catch (PathNotFoundException)
			{
				return false;
			}


            // Removes nodes from the end of the path while it holds at least attackReach + 2
            // nodes, so the ghost stops short of the hunter. With reach 1, a 6-node path is cut
            // until it has 2 nodes, unless CutPathAtTheEnd refuses first.
            if (!asCloseAsPossible && currentGhost.Profile.Path.Count > 2)
                {
                    while (currentGhost.Profile.Path.Count >= currentGhost.Profile._attackReach + 2)
                    {
                        if (!currentGhost.Profile.CutPathAtTheEnd())
                        {
                            break;
                        }
                    }

                }
		    // The target position and hunter index are stored on the Profile before RunYourPath,
		    // which follows the path with Attacking set.
		    currentGhost.Profile.targetPosition = currentHunter.Position.data.GridPosition;
			currentGhost.Profile.targetHunterIndex = currentHunter.Index;
			currentGhost.Profile.Attacking = true;
			currentGhost.Profile.hasAttackedLastRound = true;
			// Leftover MPs pay for this move when possible; otherwise one AP buys a fresh MP pool.
			if (currentGhost.Profile.CanConsumeMP())
			{
				currentGhost.Profile.ConsumeMP();
			}
			else
			{
				currentGhost.Profile.ConsumeAP();
				currentGhost.Profile.RefreshMP();
			}
			currentGhost.Profile.RunYourPath();
		    return true;
		}
		return false;
    }
	/// <summary>
	/// Tries to move the ghost away from fleePosition, either by teleporting to a free reachable
	/// field or by walking to a field that lies in the same direction as the flight. On failure it
	/// clears isFleeing, trapTriggered and wasHit, sets blockFleeing and returns false.
	/// </summary>
	public bool Flee(Vector2i fleePosition, BasicGhost currentGhost)
	{
		var fleeDirection = Direction.DontCare;
		// The direction runs from the threat to the ghost, which is the way the ghost should keep
		// going.
		fleeDirection = GameManager.BattleManager.Abilities.directionHelperForBiggerDistances(fleePosition, currentGhost.FieldPosition.GridPosition);
		var filterEdge = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
		var filterVertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
		if (currentGhost.Profile.Abilities.Any(a => a.Suffix.Equals("Teleporting")))
        {
            // Teleporters search with no vertex blocking, so occupied fields still extend their
            // reach; the teleport branch checks each landing field itself.
            filterVertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockNothing);
		}
        Vertex<VertexData> source;
		if (!GameManager.Pathfinding.FieldPositionToVertex(currentGhost.FieldPosition.GridPosition, out source))
		{
            Debug.Log("fleefehler1");
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            currentGhost.Profile.CurrentMPs = 0;
            // When an AP can be spent, the failed flight spends it and refills MPs to the full
            // movement points; otherwise MPs stay at 0.
            if(currentGhost.Profile.CanConsumeAP()){
                currentGhost.Profile.ConsumeAP();
                currentGhost.Profile.CurrentMPs = currentGhost.Profile._movementPoints;
            }
			currentGhost.Profile.isFleeing = false;
		    currentGhost.Profile.trapTriggered = false;
		    currentGhost.Profile.wasHit = false;

		    currentGhost.Profile.blockFleeing = true;
            return false;
		}
		// The search depth is movement points plus one.
		var preCalc = GameManager.Pathfinding.Graph.BreadthFirstSearch(source, currentGhost.Profile._movementPoints+1, filterEdge, filterVertex);
        if (preCalc.Count == 0)
		{
			Debug.Log("fleeFehler2");
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            currentGhost.Profile.CurrentMPs = 0;
			if(currentGhost.Profile.CanConsumeAP()){
				currentGhost.Profile.ConsumeAP();
				currentGhost.Profile.CurrentMPs = currentGhost.Profile._movementPoints;
			}
			currentGhost.Profile.isFleeing = false;
		    currentGhost.Profile.trapTriggered = false;
		    currentGhost.Profile.wasHit = false;

		    currentGhost.Profile.blockFleeing = true;
		    return false;
		}

		// Holds the grid position of the current candidate, which is what MoveToField is given as
		// its target.
		var oldPosition = new Vector2i(0, 0);
		preCalc.Shuffle();
		currentGhost.Profile.isFleeing = true;
		foreach (Vertex<VertexData> currentNode in preCalc)
		{

			if (currentNode.data.GridPosition.X == currentGhost.FieldPosition.GridPosition.X && currentNode.data.GridPosition.Y == currentGhost.FieldPosition.GridPosition.Y)
			{
				continue;
			}

		    oldPosition = currentNode.data.GridPosition;
			// A teleporter lands on the first shuffled field that holds no ghost, no living hunter
			// and no blocking decoration, spending one AP and all MPs.
			if (currentGhost.Profile.Abilities.Any(a => a.Suffix.Equals("Teleporting"))){
			    if (!GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(currentNode.data.GridPosition))
                    && !GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.Equals(currentNode.data.GridPosition) && !t.Profile.isDead)
                    && !currentNode.data.BlockedByDecoration.Any())
			    {
                    if (currentGhost.Profile.IsSighted)
                    {
                        Vector3 spawnPointEffekt = new Vector3(currentGhost.Profile.gameObject.transform.position.x, currentGhost.Profile.gameObject.transform.position.y, currentGhost.Profile.gameObject.transform.position.z);
                        spawnPointEffekt.z = spawnPointEffekt.z + 0.01f;
                        GameObject temp = (GameObject)UnityEngine.Object.Instantiate(GameManager.PrefabManager.Teleport, spawnPointEffekt, Quaternion.identity);
                        UnityEngine.Object.Destroy(temp, 0.6f);
                    }
                    currentGhost.Profile.ConsumeAP();
                    currentGhost.Profile.CurrentMPs = 0;
                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                    currentGhost.FieldPosition = currentNode.data;
                    currentGhost.FieldPosition.BlockedByEntity.Add(currentGhost.ID);
                    currentGhost.Profile.gameObject.transform.position = GameManager.Pathfinding.FieldToPosition(currentNode.data.GridPosition);
                    currentGhost.Profile.OnPathFinished(true);
                    return true;
			    }
				// Once a candidate fails the teleport check, the vertex filter goes back to
				// blocking everything, so any walking path from here avoids occupied fields.
				filterVertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
			}
		    var fleeingDirection = GameManager.BattleManager.Abilities.directionHelperForBiggerDistances(currentGhost.FieldPosition.GridPosition, currentNode.data.GridPosition);

            // Only candidates whose direction from the ghost matches the flight direction are
            // walked to; the others are passed over.
            if (fleeingDirection.Equals(fleeDirection))
		    {
		        if (currentGhost.Profile.MoveToField(currentGhost.FieldPosition.GridPosition, oldPosition, currentGhost.Profile._movementPoints + 1, filterEdge, filterVertex))
                {
                    return true;
                }
		    }
                
                
            
		}


		// Reached when no candidate could be teleported to or walked to.
		currentGhost.Profile.isFleeing = false;
		currentGhost.Profile.trapTriggered = false;
		currentGhost.Profile.wasHit = false;

		currentGhost.Profile.blockFleeing = true;
		return false;
	}

//    ***********************HELPER**********************

    public bool attackBuilding(BasicGhost currentGhost) {
        // Builds the eight fields around the ghost and shuffles them, so a random one of several
        // adjacent destroyable decorations is chosen.
        var neighbourList = new List<Vector2i>();
        neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X + 1, currentGhost.FieldPosition.GridPosition.Y + 1));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X + 1, currentGhost.FieldPosition.GridPosition.Y - 1));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X - 1, currentGhost.FieldPosition.GridPosition.Y + 1));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X - 1, currentGhost.FieldPosition.GridPosition.Y - 1));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X - 2, currentGhost.FieldPosition.GridPosition.Y));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X + 2, currentGhost.FieldPosition.GridPosition.Y));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X, currentGhost.FieldPosition.GridPosition.Y + 2));
		neighbourList.Add(new Vector2i(currentGhost.FieldPosition.GridPosition.X, currentGhost.FieldPosition.GridPosition.Y - 2));
		neighbourList.Shuffle();
		Vertex<VertexData> currentNode;
		GameManager.Pathfinding.FieldPositionToVertex(currentGhost.FieldPosition.GridPosition, out currentNode);

		foreach(Vector2i currentField in neighbourList){
			// Only the first destroyable decoration that the ghost can see is handled; after it
			// the method returns true, whether the hit landed or missed.
			if (GameManager.BattleManager.DestroyableDecoration.ContainsKey(currentField)) {

					//check if building is not visible through walls
					Vertex<VertexData> fieldOfDecoration;
					GameManager.Pathfinding.FieldPositionToVertex(currentField, out fieldOfDecoration);
					var filter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
					// Walls and doors block sight here, and nightVision is passed on to the
					// line-of-sight test.
					if (!GameManager.LineOfSight.HasLineOfSight(currentNode.data.GridPosition, fieldOfDecoration.data.GridPosition, filter, currentGhost.Profile.nightVision)) {
						continue;
					}

					currentGhost.Profile.AutoFacing(currentGhost.FieldPosition.GridPosition, currentField, true);
					//hitchance and damage given
					if (Random.Range (1, 101) <= currentGhost.Profile.hitChance){
					    int bonus = 0;
						// A ghost with the night-active bonus deals 1 more damage when its room is
						// unlit: damageObjects 2 becomes strength 3.
						if (GameManager.BattleManager.Abilities.NightActiveBonus(currentGhost)){
							RoomEntity currentRoom;
							GameManager.Level.GetRoom(currentGhost.FieldPosition.GridPosition, out currentRoom);
							if(!currentRoom.Data.IsLit){
								bonus = 1;
							}
						}

						int strength = currentGhost.Profile.damageObjects + bonus;
						GameManager.SoundManager.Play2DSound (GameManager.SoundManager.ghostDamagesHouse, SoundGroup.Effects);
						// The damage runs as a coroutine, so it may still be in progress when this
						// method returns.
						Coroutiner.StartCoroutine (GameManager.BattleManager.damageSurrounding(currentField,strength));
					}
					// One AP is spent on a miss as well, and both NPCActive and Waiting are
					// cleared.
					currentGhost.Profile.ConsumeAP ();
                GameManager.RemoveState(GameManager.GameState.NPCActive);
				GameManager.RemoveState(GameManager.GameState.Waiting);
				return true;

			}
		}
	    return false;
    }
    /// <summary>
    /// Same damage step as attackBuilding, but for a field chosen by the caller, with no
    /// line-of-sight test and no hit roll, so it always deals damage.
    /// </summary>
    public void attackBuildingTutorial1(BasicGhost currentGhost, Vector2i currentField) {
		Vertex<VertexData> currentNode;
		GameManager.Pathfinding.FieldPositionToVertex(currentGhost.FieldPosition.GridPosition, out currentNode);
		
		Vertex<VertexData> fieldOfDecoration;
		GameManager.Pathfinding.FieldPositionToVertex(currentField, out fieldOfDecoration);
		
		currentGhost.Profile.AutoFacing(currentGhost.FieldPosition.GridPosition, currentField, true);
        int bonus = 0;
        if (GameManager.BattleManager.Abilities.NightActiveBonus(currentGhost)){
            RoomEntity currentRoom;
            GameManager.Level.GetRoom(currentGhost.FieldPosition.GridPosition, out currentRoom);
            if(!currentRoom.Data.IsLit){
                bonus = 1;
            }
        }

        int strength = currentGhost.Profile.damageObjects + bonus;
		GameManager.SoundManager.Play2DSound (GameManager.SoundManager.ghostDamagesHouse, SoundGroup.Effects);
	    Coroutiner.StartCoroutine(GameManager.BattleManager.damageSurrounding(currentField, strength));

		currentGhost.Profile.ConsumeAP ();
	    GameManager.RemoveState(GameManager.GameState.NPCActive);
		GameManager.RemoveState(GameManager.GameState.Waiting);
	}
    /// <summary>
    /// Moves the ghost to a random grid field that exists, is not on layer 0, is not occupied and
    /// holds no destroyable decoration, without a path or any point cost.
    /// </summary>
    public void randomTeleport(BasicGhost currentGhost){
        int tmpAcc = 0; //Endlosschleifenpalliativ
        do{
		    // Row length comes from row 0, so every row is taken to be as long as the first.
		    int randomFieldX = Random.Range(0, GameManager.Pathfinding.Grid[0].Length );
            int randomFieldY = Random.Range(0, GameManager.Pathfinding.Grid.Length );
            var targetPosition = new Vector2i(randomFieldX, randomFieldY);

            if(GameManager.Pathfinding.Grid[randomFieldY][randomFieldX] != null && GameManager.Pathfinding.Grid[randomFieldY][randomFieldX].layer != 0)
            {
                if(GameManager.BattleManager.FieldOccuppied(targetPosition,false)) continue;
                if(GameManager.BattleManager.DestroyableDecoration.ContainsKey(targetPosition)) continue;

                Vector3 ghostNewPosition = GameManager.Pathfinding.FieldToPosition(targetPosition);
                currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                // The vertex whose data has the drawn grid position becomes the new field, so that
                // field's own BlockedByEntity set receives the ghost's ID.
                currentGhost.FieldPosition = GameManager.Pathfinding.Graph.GetVertices().Where(v => object.Equals(v.data.GridPosition, targetPosition)).ToArray()[0].data;
                currentGhost.FieldPosition.BlockedByEntity.Add(currentGhost.ID);
                currentGhost.GameObject.transform.position = ghostNewPosition;
                break;
            }
            // Each draw on a missing or layer-0 field counts toward the limit of 100; when the
            // limit runs out the ghost stays where it was.
            tmpAcc++;
        }while(tmpAcc < 100);
    }

    /// <summary>
    /// Sends the ghost towards one of the room's doors and records UseLight as its current action;
    /// returns false in ParkorGraveyard battles, in Garden, Tube and Graveyard rooms, or when no
    /// door can be reached.
    /// </summary>
    public bool switchRoomLight(bool switchOn, Vector2i ghostPosition, RoomEntity currentRoom, BasicGhost currentGhost)
	{
		if (GameManager.BattleManager.ParkorGraveyard){
			return false;
		}
		if (currentRoom.Data.RoomType.Equals("Garden") || currentRoom.Data.RoomType.Equals("Tube") || currentRoom.Data.RoomType.Equals("Graveyard")){
			return false;
		}

		var filter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
		var vFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
		List<Vector2i> localisedDoors = new List<Vector2i>();
		// Door positions are copied into a list so they can be shuffled, which gives each
		// reachable door a chance to be picked.
		foreach (KeyValuePair<Vector2i, Direction> currentDoor in currentRoom.GetRoomDoors())
		{
			localisedDoors.Add(new Vector2i(currentDoor.Key.X, currentDoor.Key.Y));
		}
		localisedDoors.Shuffle();
		foreach (Vector2i currentDoor in localisedDoors)
		{
			// A budget of 99 movement points lets the path reach any door in the room.
			if (currentGhost.Profile.MoveToField(ghostPosition, currentDoor, 99, filter, vFilter))
			{
				currentGhost.Profile.currentAction = Hunter.BattleAction.UseLight;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Spawns one ghost of a randomly weighted type on a free field next to sourcePosition and
	/// inside the same room; the level flags are passed to the rarity lookup. Throws if a position
	/// has no room, and returns false when no neighbour qualifies.
	/// </summary>
	public bool spawnGhost(Vector2i sourcePosition, BasicGhost currentGhost,
		bool level1 = false,
		bool level2 = false,
		bool level3 = false,
		bool level4 = false,
		bool level5 = false)
	{
		RoomEntity room;
		if (!GameManager.Level.GetRoom(sourcePosition, out room))
		{
			throw new Exception("Raum nicht gefunden (spawnghost!)");
		}

	    var ghosts = new List<GhostType>();
	    ghosts = EnumUtil.GetValues<GhostType>().ToList();
        WeightedPicker<GhostType> picker = new WeightedPicker<GhostType>();
		ghosts.Shuffle();
		foreach (GhostType currentType in ghosts)
		{
			// The weights compare as 50 : 35 : 15 : 0.1, so a common type weighs 500 times as much
			// as an ultra rare one; "none" leaves the type out, and any other rarity string
			// throws.
			string rarity = GameManager.GhostRarity.getRarity(currentType, true, level1, level2, level3, level4, level5);
			switch (rarity)
			{
			case "common":
				picker.Add(currentType, 50f);
				break;
			case "medium":
				picker.Add(currentType, 35f);
				break;
			case "rare":
				picker.Add(currentType, 15f);
				break;
			case "ultra rare":
				picker.Add(currentType, 0.1f);
				break;
			case "none":
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		GhostType localisedGhostType = picker.Pick();
		var neighbourList = new List<Vector2i>();
		neighbourList.Add(new Vector2i(sourcePosition.X + 1, sourcePosition.Y + 1));
		neighbourList.Add(new Vector2i(sourcePosition.X + 1, sourcePosition.Y - 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 1, sourcePosition.Y + 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 1, sourcePosition.Y - 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 2, sourcePosition.Y));
		neighbourList.Add(new Vector2i(sourcePosition.X + 2, sourcePosition.Y));
		neighbourList.Add(new Vector2i(sourcePosition.X, sourcePosition.Y + 2));
		neighbourList.Add(new Vector2i(sourcePosition.X, sourcePosition.Y - 2));
		neighbourList.Shuffle();
		// The fields blocked by every enabled decoration in the room are turned into grid
		// positions, so a spawn never lands on them.
		Level levelscript =UnityEngine.GameObject.Find("Level").GetComponent<Level>();
		List<Decoration> allDecorations= levelscript.GetAllActiveDecoration(room);
		List<Vector2i> blockingFields = new List<Vector2i>();
		foreach( Decoration currentDecoration  in allDecorations.Where(p=>p.enabled )){
			foreach (GameObject tmp in currentDecoration.BlockedFields) {
				blockingFields.Add(PositionToField(tmp.transform.position));
			}
		}

	    foreach (Vector2i field in neighbourList)
	    {
	        if (GameManager.Pathfinding.Grid[field.Y][field.X] == null || GameManager.Pathfinding.Grid[field.Y][field.X].layer == 0) continue;

	        if (GameManager.BattleManager.FieldOccuppied(field)) continue;
	        if (GameManager.BattleManager.Ghosts.Any(g => g.FieldPosition.GridPosition.Equals(field))) continue;
	        if (blockingFields.Contains(field)) continue;
            RoomEntity newRoom = new RoomEntity();
            if (!GameManager.Level.GetRoom(field, out newRoom))
            {
                throw new Exception("Raum nicht gefunden (spawnghost!)");
            }
            // A neighbour in another room, such as one across a wall, is rejected.
            if (!newRoom.Equals(room)) continue;
	        GameManager.BattleManager.SpawnGhost(field, localisedGhostType);
	        // Sightings are checked again at once so hunters can notice the new ghost.
	        GameManager.BattleManager.CheckSightingsForAllHunters();
	        if (currentGhost.Profile.IsSighted)
	        {
                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.LichSummon, ref GameManager.SoundManager.PreloadedDiscovered, 40, SoundGroup.Effects);
            }
	        return true;
	    }
	    return false;
	}
	/// <summary>
	/// Turns a world position into grid indices. x is stepped by the full grid size and y by half
	/// of it, and then half the level size is added so the level centre maps to the middle of the
	/// grid. With grid size 4, a snapped x of 8 gives 8 / 4 = 2, and with level width 20 this
	/// becomes column 2 + 10 = 12.
	/// </summary>
	public Vector2i PositionToField(Vector3 position)
	{

		int posX = Mathf.FloorToInt(Garvetra.Helper.Math.FloorToMultiple(position.x, GameManager.Pathfinding.getGridSize()));
		int posY = Mathf.FloorToInt(Garvetra.Helper.Math.FloorToMultiple(position.y, GameManager.Pathfinding.getGridSize() / 2));

		posX /= GameManager.Pathfinding.getGridSize();
		posY /= GameManager.Pathfinding.getGridSize() / 2;
		posX += GameManager.Pathfinding.getLevelWidth() / 2;
		posY += GameManager.Pathfinding.getLevelHeight() / 2;

		return new Vector2i(posX, posY);
	}

	/// <summary>
	/// Sets the room around sourcePosition on fire, then deals 1 damage to the destroyable
	/// decoration on each of the eight neighbouring fields. Throws if the position has no room.
	/// </summary>
	public void Burn (Vector2i sourcePosition) {

		RoomEntity room;
		if (!GameManager.Level.GetRoom(sourcePosition, out room))
		{
			throw new Exception("Raum nicht gefunden (lichtschalter!)");
		}
		room.Data.ablaze();


		var neighbourList = new List<Vector2i>();
		neighbourList.Add(new Vector2i(sourcePosition.X + 1, sourcePosition.Y + 1));
		neighbourList.Add(new Vector2i(sourcePosition.X + 1, sourcePosition.Y - 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 1, sourcePosition.Y + 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 1, sourcePosition.Y - 1));
		neighbourList.Add(new Vector2i(sourcePosition.X - 2, sourcePosition.Y));
		neighbourList.Add(new Vector2i(sourcePosition.X + 2, sourcePosition.Y));
		neighbourList.Add(new Vector2i(sourcePosition.X, sourcePosition.Y + 2));
		neighbourList.Add(new Vector2i(sourcePosition.X, sourcePosition.Y - 2));

		foreach(Vector2i field in neighbourList){
			// Missing and layer-0 neighbours are skipped, and every remaining neighbour with
			// destroyable decoration is damaged, not just the first one found.
			if (GameManager.Pathfinding.Grid[field.Y][field.X] == null || GameManager.Pathfinding.Grid[field.Y][field.X].layer == 0) continue;
			if(GameManager.BattleManager.DestroyableDecoration.ContainsKey(field)){
				Coroutiner.StartCoroutine(GameManager.BattleManager.damageSurrounding(field,1));
			}
		}
	}


    }
}
