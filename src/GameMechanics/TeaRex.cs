/*
 * Defines a ghost that uses its action points to attack a nearby hunter, to charge along an A*
 * path toward the hunter that last hit it or toward any hunter in sight, or, failing both, to move
 * at random. Charge stores the path, target and movement speed on the shared Profile before
 * starting the run. ActionOnNodeFinished clears door pieces and walls on eight fields around the
 * ghost, unlinking each wall from the pathfinding vertices, the edge between them and the wall
 * toggler before destroying it. ObjectDestroyed then spawns collapsing objects near a random field
 * found by breadth-first search and damages any ghost or living hunter standing there. Health,
 * action points, turn flags and the current path all live in Profile, and the GameManager's
 * battle, pathfinding and sound services are used throughout.
 */
namespace Selnotor.Ghostcontrol.GameMechanics
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selnotor.Ghostcontrol.Management;

    using Garvetra.Core;

    using Entities;

    using Management;

    using Garvetra.Pathfinding.Core;

    using Garvetra.Helper;

    using UnityEngine;

    using Object = UnityEngine.Object;
    using Random = UnityEngine.Random;

    #endregion

    /// <summary>
    /// Turn state such as action points, hasAttacked, wasHit and the current path is read from and
    /// written to the inherited Profile rather than kept in fields of this class.
    /// </summary>
    public class TeaRex : BasicGhost
    {
        private const int uuid = 260;

        public TeaRex()
        {
        }

        private static Dictionary<string, int> sz;

        /// <summary>
        /// Chooses one action from the current action points. A negative count ends the ghost's
        /// activity, and the first call handles traps and electrification. Two or one points try an
        /// attack and then a charge. Zero points, or a failure of both the attack and the charge,
        /// fall through to a random move.
        /// </summary>
        public override void Act()
        {
            // The base behaviour runs before any check here, so whatever it changes in Profile is
            // already seen by the action-point tests below.
            base.Act();

            // A negative action-point count is treated as an inconsistent state. Both points are
            // zeroed and NPCActive is removed before returning without acting.
            if (Profile.CurrentAPs < 0)
            {
                Debug.Log("PROBLEM GEIST");
                Profile.CurrentAPs = 0;
                Profile.CurrentMPs = 0;
                GameManager.RemoveState(GameManager.GameState.NPCActive);
                return;
            }

            // firstAction is cleared as soon as it is seen, so the trap check and the electrified
            // effect run once each time the flag is set, not on every call of Act.
            if (Profile.firstAction)
            {
                Profile.TrapCheck = true;

                Profile.firstAction = false;
                // If the trap catches the ghost, the step ends here and the electrified effect is
                // not applied.
                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this)) return;
                // Only a positive Electrified value triggers the ability, and that same value is
                // passed to it.
                if (Profile.Electrified > 0) GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);
            }

            // With two points the ghost may attack whatever hasAttacked says; with one point it
            // attacks only if it has not yet attacked. The search radius is attack reach plus two,
            // so a reach of 1 searches 3 fields out, and hunters slightly beyond reach are still
            // handed to ApproachAndAttack.
            if (Profile.CurrentAPs == 2)
            {
                Management.Hunter theHunter;

                // Short-circuit order matters here: ApproachAndAttack runs only after a hunter was
                // found within the radius.
                if (Profile.checkIfHunterNearbyAndInSight(Profile._attackReach + 2, out theHunter)
                    && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
                {
                    // Recording the attack makes a later call with one point left skip the attack
                    // branch and go straight to Charge.
                    Profile.hasAttacked = true;
                    return;
                }

                // A started charge ends this step; a failed one falls through to the random move
                // at the bottom.
                if (Charge()) return;
            }
            else if (Profile.CurrentAPs == 1)
            {
                Management.Hunter theHunter;

                // hasAttacked is tested first, so a ghost that already attacked with its first
                // point does not search for a hunter again.
                if (!Profile.hasAttacked
                    && Profile.checkIfHunterNearbyAndInSight(Profile._attackReach + 2, out theHunter)
                    && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
                {
                    Profile.hasAttacked = true;
                    return;
                }

                if (Charge()) return;
            }

            // The random move resets speed to 1, undoing the 0.8 a charge sets, and calls
            // removeTrexlings just as Charge does before its run.
            Profile.MovementSpeed = 1f;
            GameManager.BattleManager.removeTrexlings();
            GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
        }

        /// <summary>
        /// Returns true only when a run was started. The first attempt targets the hunter recorded
        /// in wasHitByHunterIndex, provided that hunter is neither dead nor panicking; if that
        /// attempt fails, any hunter in sight is targeted instead. Each attempt finds the vertices
        /// for both positions, runs A* with filters that block nothing, trims the end of the path
        /// and gives up if TrexCheckPositions reports the final field.
        /// </summary>
        public bool Charge()
        {
            if (Profile.wasHit)
            {
                // wasHitByHunterIndex is used as a direct index into Hunters, so it must be in
                // range whenever wasHit is true.
                Management.Hunter hunter = GameManager.BattleManager.Hunters[Profile.wasHitByHunterIndex];
                if (!hunter.Profile.isDead && !hunter.Profile.isPanicking)
                {
                    bool dontPathToHim = false;
                    // Graph vertices are looked up by a string key "X,Y"; for example, grid
                    // position (4,7) becomes "4,7".
                    Vertex<VertexData> currVertexEx = GameManager.Pathfinding.Graph
                        .FindFirst(
                        FieldPosition.GridPosition.X + ","
                        + FieldPosition.GridPosition.Y);
                    Vertex<VertexData> potPathTargetEx = GameManager.Pathfinding.Graph
                        .FindFirst(
                        hunter.Position.data.GridPosition.X + ","
                        + hunter.Position.data.GridPosition.Y);
                    FilterEdges<EdgeData, VertexData> edgeFilterEx =
                        PathFindingFilter.EdgeFilterBlockNothing;
                    FilterVertex<VertexData> vertexFilterEx =
                        PathFindingFilter.VertexFilterBlockNothing;

                    // A missing vertex, or a target vertex at grid (0,0), marks this hunter as
                    // unreachable, and (0,0) is handled the same as a missing vertex.
                    if (currVertexEx == null || potPathTargetEx == null
                        || (potPathTargetEx.data.GridPosition.X == 0
                            && potPathTargetEx.data.GridPosition.Y == 0))
                    {
                        dontPathToHim = true;
                    }

                    try
                    {
                        // Profile.Path is assigned here before the end check below, so a path that
                        // is later rejected still stays on the profile.
                        Profile.Path = GameManager.Pathfinding.Graph.AStar(currVertexEx,
                            potPathTargetEx, 10, edgeFilterEx,
                            vertexFilterEx,
                            GameManager.Pathfinding.ManhattanHeuristic);
                    }
                    catch (PathNotFoundException)
                    {
                        // A failed search only marks the hunter unreachable instead of returning,
                        // so the fallback search below still runs.
                        dontPathToHim = true;
                    }

                    // The attacker's path is cut with an argument of 1, while the fallback path
                    // below is cut with 2.
                    Profile.CutPathAtTheEnd(1);
                    // TrexCheckPositions gets the last field of the path; a true result blocks
                    // this run, and control moves on to the fallback.
                    if (!dontPathToHim
                        && (!GameManager.BattleManager.BehaviourActions.TrexCheckPositions(Profile.Path[Profile.Path.Count - 1])))
                    {
                        // Speed, target position and hunter index are set before ConsumeAP,
                        // RefreshMP and RunYourPath, so the run starts with the charge state
                        // already in place. Each charge spends one action point.
                        Profile.MovementSpeed = 0.8f;
                        GameManager.BattleManager.removeTrexlings();
                        Profile.targetPosition = hunter.Position.data.GridPosition;
                        Profile.targetHunterIndex = hunter.Index;
                        Profile.ConsumeAP();
                        Profile.RefreshMP();
                        Profile.RunYourPath();
                        return true;
                    }
                }
            }

            // Fallback: any hunter in sight, with a radius of 99999 that in practice removes the
            // distance limit.
            Management.Hunter nearbyHunter;
            if (Profile.checkIfHunterNearbyAndInSight(99999, out nearbyHunter))
            {
                Vertex<VertexData> currVertex = GameManager.Pathfinding.Graph
                    .FindFirst(
                    FieldPosition.GridPosition.X + ","
                    + FieldPosition.GridPosition.Y);
                Vertex<VertexData> potPathTarget = GameManager.Pathfinding.Graph
                    .FindFirst(
                    nearbyHunter.Position.data.GridPosition.X + ","
                    + nearbyHunter.Position.data.GridPosition.Y);
                FilterEdges<EdgeData, VertexData> edgeFilter =
                    PathFindingFilter.EdgeFilterBlockNothing;
                FilterVertex<VertexData> vertexFilter =
                    PathFindingFilter.VertexFilterBlockNothing;

                // Unlike the first attempt, a missing vertex or a (0,0) target here ends the
                // charge at once with false.
                if (currVertex == null || potPathTarget == null
                    || (potPathTarget.data.GridPosition.X == 0
                        && potPathTarget.data.GridPosition.Y == 0))
                {
                    return false;
                }

                try
                {
                    Profile.Path = GameManager.Pathfinding.Graph.AStar(currVertex,
                        potPathTarget, 10, edgeFilter,
                        vertexFilter,
                        GameManager.Pathfinding.ManhattanHeuristic);
                }
                catch (PathNotFoundException)
                {
                    // With no path to the hunter in sight, there is nothing left to try, so the
                    // charge fails.
                    return false;
                }

                Profile.CutPathAtTheEnd(2);
                // The path is cut by 2 before this check, so the field tested is the end of the
                // shortened path.
                if (!GameManager.BattleManager.BehaviourActions.TrexCheckPositions(Profile.Path[Profile.Path.Count - 1]))
                {
                    Profile.MovementSpeed = 0.8f;
                    GameManager.BattleManager.removeTrexlings();
                    Profile.targetPosition = nearbyHunter.Position.data.GridPosition;
                    Profile.targetHunterIndex = nearbyHunter.Index;
                    Profile.ConsumeAP();
                    Profile.RefreshMP();
                    Profile.RunYourPath();
                    return true;
                }
            }

            // Reached when no hunter is in sight or TrexCheckPositions rejected the end of the
            // fallback path.
            return false;
        }

        /// <summary>
        /// Sets hasAttacked before delegating, so an attack made through this method also keeps the
        /// one-point branch of Act from attacking again.
        /// </summary>
        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
                if (!Profile.hasAttacked) Profile.hasAttacked = true;

            base.Attack(hunter, specialAttack);
        }

        /// <summary>
        /// Plays a sound from SuckedDark, passing the preloaded list by ref, ends NPCActive if it
        /// is set and reports the catch to the achievement controller.
        /// </summary>
        public override void OnCaught()
        {
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark,
                ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);

            // ContainsState is checked first, so RemoveState is called only when the state is
            // present.
            if (GameManager.ContainsState(GameManager.GameState.NPCActive))
             GameManager.RemoveState(GameManager.GameState.NPCActive);

             GameManager.AchievementController.Trex();
        }

        /// <summary>
        /// Builds eight fields around the ghost: the four at offset ±1 on both axes and the four at
        /// distance two on one axis. From (5,5) these are (6,6), (6,4), (4,6), (4,4), (3,5), (7,5),
        /// (5,7) and (5,3). Each occupied field has its destroyable decoration damaged, its door
        /// pieces removed and its walls torn down, with the graph and the wall toggler updated to
        /// match.
        /// </summary>
        public override void ActionOnNodeFinished()
        {
            List<Vector2i> positions = new List<Vector2i>();
            positions.Add(new Vector2i(FieldPosition.GridPosition.X + 1, FieldPosition.GridPosition.Y + 1));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X + 1, FieldPosition.GridPosition.Y - 1));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X - 1, FieldPosition.GridPosition.Y + 1));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X - 1, FieldPosition.GridPosition.Y - 1));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X - 2, FieldPosition.GridPosition.Y));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X + 2, FieldPosition.GridPosition.Y));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X, FieldPosition.GridPosition.Y + 2));
            positions.Add(new Vector2i(FieldPosition.GridPosition.X, FieldPosition.GridPosition.Y - 2));
            foreach (var position in positions)
            {
                // Grid is indexed row first, [Y][X]. Empty fields and fields with layer 0 are
                // skipped.
                if (GameManager.Pathfinding.Grid[position.Y][position.X] == null 
                || GameManager.Pathfinding.Grid[position.Y][position.X].layer == 0)
                {
                    continue;
                }
                // Destroyable decoration gets damageSurrounding with 99 through a coroutine, then
                // ObjectDestroyed spawns collapsing objects for that field; the field's door
                // pieces and walls are still processed afterwards.
                if(GameManager.BattleManager.DestroyableDecoration.ContainsKey(position))
                {
                    Coroutiner.StartCoroutine(
                        GameManager.BattleManager.damageSurrounding(position, 99));
                    ObjectDestroyed(position);
                }
                GameObject obj =
                     GameManager.Pathfinding.Grid[position.Y][position.X].gameObject;
                // Children are matched by exact name. Unity's Destroy takes effect at the end of
                // the frame, so childCount and the child indices stay the same while this loop
                // runs.
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    if (obj.transform.GetChild(i).name == "DoorFrameV" ||
                        obj.transform.GetChild(i).name == "DoorFrameH" ||
                        obj.transform.GetChild(i).name == "DoorWallW" ||
                        obj.transform.GetChild(i).name == "DoorWallS" ||
                        obj.transform.GetChild(i).name == "DoorWallN" ||
                        obj.transform.GetChild(i).name == "DoorWallE")
                    {
                        UnityEngine.Object.Destroy(obj.transform.GetChild(i).gameObject);
                    }
                }
                // Only fields that Room.FieldHasWall accepts have their walls torn down and get
                // the second ObjectDestroyed call.
                if (Room.FieldHasWall(obj))
                {
                        // startVer is the vertex of the field being cleared. Each wall removal
                        // below pairs it with the vertex of the field on the wall's far side.
                        Vertex<VertexData> startVer =
                   GameManager.Pathfinding.Graph.FindFirst(
                   position.X + "," + position.Y);
                // Every child is tested against all four directions, so a child named WallN,
                // WallW, WallE or WallS is handled by the case for its letter, and other children
                // fall through each case unchanged.
                char[] allowedDirections = { 'N', 'W', 'E', 'S' };
                foreach (char chr in allowedDirections)
                {
                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        switch (chr)
                        {
                            case 'N':
                                #region
                                // WallN separates this field from the field at (X+1, Y+1). Top on
                                // this vertex pairs with Bottom on that one.
                                if (obj.transform.GetChild(i).name
                                    == ("Wall" + chr))
                                {
                                    Vector2i newPos =
                                        new Vector2i(position.X + 1,
                                            position.Y + 1);
                                    Vertex<VertexData> endVer =
                                        GameManager.Pathfinding.Graph.FindFirst(
                                            newPos.X + "," + newPos.Y);

                                    // If no vertex exists on the far side, this wall is left in
                                    // place.
                                    if (endVer != null)
                                    {
                                        Direction dirStartt = Direction.Top;
                                        Direction dirEndd = Direction.Bottom;
                                        Edge<EdgeData, VertexData> curEdge =
                                            GameManager.Pathfinding.Graph.FindEdge(
                                                startVer, endVer);
                                        // The shared direction is removed from both vertices'
                                        // ConnectedWalls, so neither vertex records a wall on that
                                        // side afterwards.
                                        if (startVer.data.ConnectedWalls.ContainsKey(
                                                dirStartt))
                                        {
                                            startVer.data.ConnectedWalls.Remove(
                                                dirStartt);
                                        }
                                        if (endVer.data.ConnectedWalls.ContainsKey(
                                                dirEndd))
                                        {
                                            endVer.data.ConnectedWalls.Remove(
                                                dirEndd);
                                        }
                                        // The far field's matching WallS, if present, is removed
                                        // from the edge's wall list and from the toggler's list
                                        // before being destroyed, so neither list keeps the
                                        // destroyed object.
                                        if (GameManager.Pathfinding.Grid[newPos.Y][newPos.X].gameObject
                                            != null)
                                        {
                                            if (GameManager.Pathfinding.Grid[newPos.Y][newPos.X].gameObject.transform
                                                .Find("WallS") != null)
                                            {
                                                GameObject endWall =
                                                    GameManager.Pathfinding.Grid[newPos.Y][newPos.X].gameObject.transform
                                                        .Find("WallS")
                                                        .gameObject;
                                                Collections.TryRemove(
                                                    curEdge.Data.ConnectedWalls,
                                                    endWall);
                                                Collections.TryRemove(
                                                    GameManager.WallToggler.Walls,
                                                    endWall);
                                                UnityEngine.Object.Destroy(endWall);
                                            }
                                        }
                                        // This field's own wall gets the same treatment: unlinked
                                        // from the edge and the toggler, then destroyed.
                                        GameObject curWall =
                                            obj.transform.GetChild(i).gameObject;
                                        Collections.TryRemove(
                                            curEdge.Data.ConnectedWalls,
                                            curWall);
                                        Collections.TryRemove(
                                            GameManager.WallToggler.Walls,
                                            curWall);
                                        UnityEngine.Object.Destroy(curWall);
                                        Collections.TryRemove(
                                            startVer.data.ConnectedWalls,
                                            Direction.Top);
                                        Collections.TryRemove(
                                            endVer.data.ConnectedWalls,
                                            Direction.Bottom);
                                    }
                                }

                                    break;
                            #endregion
                            case 'W':
                                #region

                                // WallW pairs with the field at (X-1, Y+1) and its WallE. Left on
                                // this vertex pairs with Right on that one.
                                if (obj.transform.GetChild(i).name
                                    == ("Wall" + chr))
                                {
                                    Vector2i newPos =
                                        new Vector2i(position.X - 1,
                                            position.Y + 1);
                                    Vertex<VertexData> endVer =
                                        GameManager.Pathfinding.Graph.FindFirst(
                                            newPos.X + "," + newPos.Y);

                                    if (endVer != null)
                                    {
                                        Direction dirStartt = Direction.Left;
                                        Direction dirEndd = Direction.Right;
                                        Edge<EdgeData, VertexData> curEdge =
                                            GameManager.Pathfinding.Graph.FindEdge(
                                                startVer, endVer);
                                        if (startVer.data.ConnectedWalls.ContainsKey(
                                                dirStartt))
                                        {
                                            startVer.data.ConnectedWalls.Remove(
                                                dirStartt);
                                        }
                                        if (endVer.data.ConnectedWalls.ContainsKey(
                                                dirEndd))
                                        {
                                            endVer.data.ConnectedWalls.Remove(
                                                dirEndd);
                                        }
                                        // A missing WallE leaves endWall null, and then only this
                                        // field's wall is destroyed.
                                        Transform endWallTransform =
                                            GameManager.Pathfinding.Grid[newPos.Y][
                                                        newPos.X].gameObject.transform
                                                .Find("WallE");
                                        GameObject endWall = endWallTransform != null
                                            ? endWallTransform.gameObject
                                            : null;
                                        GameObject curWall =
                                            obj.transform.GetChild(i).gameObject;
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                curEdge.Data.ConnectedWalls,
                                                endWall);
                                        }
                                        Collections.TryRemove(
                                            curEdge.Data.ConnectedWalls,
                                            curWall);
                                        Collections.TryRemove(
                                            GameManager.WallToggler.Walls,
                                            curWall);
                                        UnityEngine.Object.Destroy(curWall);
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                GameManager.WallToggler.Walls,
                                                endWall);
                                            UnityEngine.Object.Destroy(endWall);
                                        }
                                        Collections.TryRemove(
                                            startVer.data.ConnectedWalls,
                                            Direction.Left);
                                        Collections.TryRemove(
                                            endVer.data.ConnectedWalls,
                                            Direction.Right);
                                    }
                                }

                                    break;
                            #endregion
                            case 'E':
                                #region

                                // WallE pairs with the field at (X+1, Y-1) and its WallW. Right on
                                // this vertex pairs with Left on that one.
                                if (obj.transform.GetChild(i).name
                                    == ("Wall" + chr))
                                {
                                    Vector2i newPos =
                                        new Vector2i(position.X + 1,
                                            position.Y - 1);
                                    Vertex<VertexData> endVer =
                                        GameManager.Pathfinding.Graph.FindFirst(
                                            newPos.X + "," + newPos.Y);

                                    if (endVer != null)
                                    {
                                        Direction dirStartt = Direction.Right;
                                        Direction dirEndd = Direction.Left;
                                        Edge<EdgeData, VertexData> curEdge =
                                            GameManager.Pathfinding.Graph.FindEdge(
                                                startVer, endVer);
                                        if (startVer.data.ConnectedWalls.ContainsKey(
                                                dirStartt))
                                        {
                                            startVer.data.ConnectedWalls.Remove(
                                                dirStartt);
                                        }
                                        if (endVer.data.ConnectedWalls.ContainsKey(
                                                dirEndd))
                                        {
                                            endVer.data.ConnectedWalls.Remove(
                                                dirEndd);
                                        }
                                        Transform endWallTransform =
                                            GameManager.Pathfinding.Grid[newPos.Y][
                                                        newPos.X].gameObject.transform
                                                .Find("WallW");
                                        GameObject endWall = endWallTransform != null
                                            ? endWallTransform.gameObject
                                            : null;
                                        GameObject curWall =
                                            obj.transform.GetChild(i).gameObject;
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                curEdge.Data.ConnectedWalls,
                                                endWall);
                                        }
                                        Collections.TryRemove(
                                            curEdge.Data.ConnectedWalls,
                                            curWall);
                                        Collections.TryRemove(
                                            GameManager.WallToggler.Walls,
                                            curWall);
                                        UnityEngine.Object.Destroy(curWall);
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                GameManager.WallToggler.Walls,
                                                endWall);
                                            UnityEngine.Object.Destroy(endWall);
                                        }
                                        Collections.TryRemove(
                                            startVer.data.ConnectedWalls,
                                            Direction.Right);
                                        Collections.TryRemove(
                                            endVer.data.ConnectedWalls,
                                            Direction.Left);
                                    }
                                }

                                    break;
                            #endregion
                            case 'S':
                                #region

                                // WallS pairs with the field at (X-1, Y-1) and its WallN. Bottom
                                // on this vertex pairs with Top on that one.
                                if (obj.transform.GetChild(i).name
                                    == ("Wall" + chr))
                                {
                                    Vector2i newPos =
                                        new Vector2i(position.X - 1,
                                            position.Y - 1);
                                    Vertex<VertexData> endVer =
                                        GameManager.Pathfinding.Graph.FindFirst(
                                            newPos.X + "," + newPos.Y);

                                    if (endVer != null)
                                    {
                                        Direction dirStartt = Direction.Bottom;
                                        Direction dirEndd = Direction.Top;
                                        Edge<EdgeData, VertexData> curEdge =
                                            GameManager.Pathfinding.Graph.FindEdge(
                                                startVer, endVer);
                                        if (startVer.data.ConnectedWalls.ContainsKey(
                                                dirStartt))
                                        {
                                            startVer.data.ConnectedWalls.Remove(
                                                dirStartt);
                                        }
                                        if (endVer.data.ConnectedWalls.ContainsKey(
                                                dirEndd))
                                        {
                                            endVer.data.ConnectedWalls.Remove(
                                                dirEndd);
                                        }
                                        Transform endWallTransform =
                                            GameManager.Pathfinding.Grid[newPos.Y][
                                                        newPos.X].gameObject.transform
                                                .Find("WallN");
                                        GameObject endWall = endWallTransform != null
                                            ? endWallTransform.gameObject
                                            : null;
                                        GameObject curWall =
                                            obj.transform.GetChild(i).gameObject;
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                curEdge.Data.ConnectedWalls,
                                                endWall);
                                        }
                                        Collections.TryRemove(
                                            curEdge.Data.ConnectedWalls,
                                            curWall);
                                        Collections.TryRemove(
                                            GameManager.WallToggler.Walls,
                                            curWall);
                                        UnityEngine.Object.Destroy(curWall);
                                        if (endWall != null)
                                        {
                                            Collections.TryRemove(
                                                GameManager.WallToggler.Walls,
                                                endWall);
                                            UnityEngine.Object.Destroy(endWall);
                                        }
                                        Collections.TryRemove(
                                            startVer.data.ConnectedWalls,
                                            Direction.Bottom);
                                        Collections.TryRemove(
                                            endVer.data.ConnectedWalls,
                                            Direction.Top);
                                    }
                                }

                                    break;
                            #endregion
                            default:
                                break;
                        }
                    }
                }
                    // Runs once per walled field after its walls are handled, in addition to any
                    // call already made for destroyable decoration on the same field.
                    ObjectDestroyed(position);
                }
            }
        }

        /// <summary>
        /// Picks a random vertex from a breadth-first search with a limit argument of 5, started at
        /// the field's vertex. The Collapsing prefab is spawned on that vertex and on three fields
        /// offset from it. Each spawn is added to the battle's Trash, and a ghost or living hunter
        /// standing on a spawned field takes 10 damage.
        /// </summary>
        public void ObjectDestroyed(Vector2i field)
        {
            Vertex<VertexData> vex;
            // Returns without effect when the field has no vertex; an empty search result below
            // does the same.
            if (!GameManager.Pathfinding.FieldPositionToVertex(field, out vex))
            {
                return;
            }
            FilterEdges<EdgeData, VertexData> edgeFilter =
                PathFindingFilter.EdgeFilterBlockNothing;
            FilterVertex<VertexData> vertexFilter =
                PathFindingFilter.VertexFilterBlockNothing;
            List<Vertex<VertexData>> nodes =
                GameManager.Pathfinding.Graph.BreadthFirstSearch(vex, 5, edgeFilter,
                    vertexFilter);
            if (nodes.Count == 0)
            {
                return;
            }
            // After shuffling, nodes[0] is the random anchor used for all four spawns.
            Collections.Shuffle(nodes);

                // offset starts at (0,0), so pass 0 spawns on the anchor itself. An anchor at
                // (3,4) gives the fields (3,4), (4,3), (4,5) and (5,4).
                Vector2i offset = new Vector2i(0, 0);

            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        break;
                    case 1:
                        offset = new Vector2i(1, -1);
                        break;
                    case 2:
                        offset = new Vector2i(1, 1);
                        break;
                    case 3:
                        offset = new Vector2i(2, 0);
                        break;
                    default:
                        // i only runs from 0 to 3, so the default case is not reached.
                        return;
                }

                // addTrexlings and removeTrexlings bracket every pass, whether or not anything is
                // spawned in it.
                GameManager.BattleManager.addTrexlings();
                // Both the grid field and its gameObject must exist; otherwise nothing is spawned
                // for this offset.
                if (GameManager.Pathfinding.Grid[nodes[0].data.GridPosition.Y
                    + offset.Y][nodes[0].data.GridPosition.X + offset.X] != null
                    && GameManager.Pathfinding.Grid[nodes[0].data.GridPosition.Y
                    + offset.Y][nodes[0].data.GridPosition.X + offset.X].gameObject != null)
                {
                    Vector3 position =
                        GameManager.Pathfinding.Grid[nodes[0].data.GridPosition.Y
                        + offset.Y][nodes[0].data.GridPosition.X + offset.X].gameObject.transform
                            .position;
                    // z is raised by 0.01 so the spawned object sits just off the field's own
                    // position.
                    position.z += 0.01f;
                    GameObject wall =
                        (GameObject)Object.Instantiate(
                            GameManager.PrefabManager.Collapsing,
                            position, Quaternion.identity);
                    // The TimedObject records the field given to ObjectDestroyed, not the offset
                    // field the object stands on.
                    TimedObject trash = new TimedObject(9999, wall, field);
                    GameManager.BattleManager.Trash.Add(trash);
                    // Only the first ghost found on the spawned field takes the 10 damage.
                    if (GameManager.BattleManager.Ghosts.Any(g => g.FieldPosition.GridPosition.Equals(new Vector2i(nodes[0].data.GridPosition.X + offset.X,nodes[0].data.GridPosition.Y + offset.Y))))
                    {
                        var ghost = GameManager.BattleManager.Ghosts.Where(g => g.FieldPosition.GridPosition.Equals(new Vector2i(nodes[0].data.GridPosition.X + offset.X, nodes[0].data.GridPosition.Y + offset.Y))).ToList();
                        ghost[0].Profile.takeDamage(10);
                    }
                    // Dead hunters are excluded from both the test and the selection. The first
                    // living hunter on the field takes 10 damage and is also passed as the second
                    // argument.
                    if (GameManager.BattleManager.Hunters.Any(g => !g.Profile.isDead && g.Position.data.GridPosition.Equals(new Vector2i(nodes[0].data.GridPosition.X + offset.X,nodes[0].data.GridPosition.Y + offset.Y))))
                    {
                        var hunter = GameManager.BattleManager.Hunters.Where(g => !g.Profile.isDead && g.Position.data.GridPosition.Equals(new Vector2i(nodes[0].data.GridPosition.X + offset.X, nodes[0].data.GridPosition.Y + offset.Y))).ToList();
                        hunter[0].Profile.TakeDamage(10, hunter[0]);
                    }
                }

                GameManager.BattleManager.removeTrexlings();
            }
        }

        /// <summary>
        /// A hit causes no extra reaction here; Charge reads wasHit and wasHitByHunterIndex from
        /// the profile instead.
        /// </summary>
        public override void OnHit()
        {
        }

        /// <summary>
        /// Clears any stun. Then, only once the shout-out limiter time has passed and with a chance
        /// of 11 in 101, a random hunter shouts one of two discovery lines.
        /// </summary>
        public override void OnDiscovered()
        {
            Profile.Stunned = 0;

            // Random.Range with ints excludes the upper bound, so it yields 0 to 100, and values
            // up to 10 pass: 11 out of 101.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter
                && Random.Range(0, 101) <= 10)
            {
                List<ShoutoutType> possibleTypes = new List<ShoutoutType>();

                // rHunter ranges from 0 to Hunters.Count - 1, the same upper-bound rule as above.
                int rHunter = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                possibleTypes.Add(ShoutoutType.Discovered);
                possibleTypes.Add(ShoutoutType.Discovered_Ghost);
                // Shuffling the two types and taking the first picks one of them at random.
                Collections.Shuffle(possibleTypes);
                // The limiter is pushed 3 seconds ahead, so this path fires no further shout-out
                // within that time.
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;

                GameManager.BattleManager.Hunters[rHunter].hunter
                    .Shoutout(GameManager.BattleManager.Hunters[rHunter].Profile.Gender,
                        possibleTypes[0], true);
            }
        }

        /// <summary>
        /// Loads the profile and refreshes action points, then sets life by difficulty before the
        /// base Prepare runs.
        /// </summary>
        public override void Prepare()
        {
            Profile.Load(16);
            Profile.RefreshAP();

            // A difficulty string that matches no case leaves life unchanged by this switch.
            switch (GameManager.BattleManager.difficulty)
            {
                // Life rises in steps of 200 across the three cases: 600, 800 and 1000.
                case "leicht":
                    Profile.life = 600;
                    break;
                case "mittel":
                    Profile.life = 800;
                    break;
                case "schwer":
                    Profile.life = 1000;
                    break;
            }

            // The base Prepare runs last, after life has been set.
            base.Prepare();
        }
    }
}
