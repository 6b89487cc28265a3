/*
 * Implements battle abilities on the grid: pulling and pushing units along a line of sight,
 * stunning, chained fork hits, an explosion around a field and lightning bolts cast from a ghost.
 * Every method works through static GameManager services, chiefly BattleManager's Ghosts and
 * Hunters lists, Pathfinding's Grid and Graph, and LineOfSight. Pull, Push, Stun and Fork first
 * check whether a ghost stands on the target field and only otherwise whether a hunter does. Pull
 * and Push turn consecutive line fields into a DirectionAbility with directionHelper and step the
 * moved unit field by field until a check fails. Electrified scans shuffled Direction values and
 * hands each hit to electrifiedDamage. Moves add GameManager states such as NPCActive and set
 * forcedMovement before animating, and some failure paths reset them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using Debug = UnityEngine.Debug;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// Declares no fields. Every ability reads and changes shared game state through GameManager,
    /// so each call has effects beyond its return value.
    /// </summary>
    public class Abilities
    {
        #region Ghost

        /// <summary>
        /// Although the values are powers of two, the code compares them one at a time and never
        /// combines them. directionHelper maps offsets to them: (+1,+1) Top, (-1,+1) Left, (+1,-1)
        /// Right, (-1,-1) Bottom, (+2,0) Topleft, (0,+2) TopRight, (-2,0) BottomLeft and (0,-2)
        /// BottomRight.
        /// </summary>
        public enum DirectionAbility
        {
            /// <summary>
            /// directionHelper returns this when the two fields are not neighbours in any of the
            /// eight recognised offsets, and Pull and Push abort when they meet it.
            /// </summary>
            DontCare = 0,
            Top = 1,
            Left = 2,
            Right = 4,
            Bottom = 8,
            Topleft = 16,
            TopRight = 32,
            BottomRight = 64,
            BottomLeft = 128,
        }

       /// <summary>
       /// True only when the ghost's profile is night-active and the simulated game time is
       /// currently night. Either condition alone gives false.
       /// </summary>
       public bool NightActiveBonus(BasicGhost currentGhost)
        {
            if (currentGhost.Profile.nightActive)
                if (GameManager.GameTimeSimulator.IsNighttime)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the profile's nightVision flag unchanged. The if/else adds no other condition.
        /// </summary>
        public bool HasNightVision(BasicGhost currentGhost)
        {
            if (currentGhost.Profile.nightVision)
                return true;
            return false;
        }

        /// <summary>
        /// Moves a unit along a line of sight by up to pullDistance fields. With a ghost on target,
        /// the line runs from the current hunter to the field selector's selected field, not from
        /// start, and the ghost is moved with MoveToField. With a hunter on target, the line runs
        /// from start to target and the hunter is stepped back along it. Only the ghost branch sets
        /// flag, so a caller gets true only from that branch.
        /// </summary>
        public bool Pull(Vector2i start, Vector2i target, int pullDistance, BasicGhost currentGhost)
       {
             // Stays false when neither a ghost nor a hunter stands on target, and whenever any
             // check below fails.
             var flag = false;

            // A ghost on the target field takes priority. The hunter branch is considered only
            // when no ghost stands there.
            if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(target)))
            {
                Vertex<VertexData> startpos;
                // The line starts at the current hunter's own field, not at the start argument.
                GameManager.Pathfinding.FieldPositionToVertex(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, out startpos);

                Vertex<VertexData> endpos;
                // The line ends at the field selector's selected field, not necessarily at the
                // target argument.
                GameManager.Pathfinding.FieldPositionToVertex(GameManager.FieldSelector.selectedField, out endpos);

                int losdistance;
                List<Vector2i> losresult;

                // Blocks only walls and doors, so the line may pass fields that hold other units.
                var edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                // Night vision comes from the current hunter's profile because the line is drawn
                // from that hunter.
                if (GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, out losdistance, out losresult, edgefilter, GameManager.BattleManager.CurrentHunter.Profile.NightVision))
                {
                    // FillGaps rewrites losresult by ref. The index arithmetic below works on the
                    // filled list, not on the raw line.
                    GameManager.LineOfSight.FillGaps(ref losresult, edgefilter);
                    // PathIsFree writes a count into hindernisseNotspawnenlassen, which is later
                    // added to the distance for the range limit.
                    int hindernisseNotspawnenlassen;

                    if (GameManager.LineOfSight.PathIsFree(losresult, out hindernisseNotspawnenlassen, edgefilter))
                    {
                        // A line of distance 2 or less does nothing and leaves flag false.
                        if (losdistance > 2)
                        {
                            // Clamps pullDistance to the line distance. For example, distance 4
                            // with pullDistance 6 pulls at most 4.
                            if (losdistance <= pullDistance)
                            {
                                pullDistance = losdistance;
                            }
                            // The count from PathIsFree is added only after the clamp. It counts
                            // toward the limit of 7 but not toward how far the ghost moves. For
                            // example, distance 5 plus 3 gives 8, and the ghost is not pulled.
                            losdistance += hindernisseNotspawnenlassen;

                            if (losdistance <= 7)
                            {
                                // Set before the shrinking loop below, which can still return
                                // false without clearing it.
                                currentGhost.Profile.forcedMovement = true;

                                // Shrinks pullDistance until it is no larger than the line's field
                                // count, because losresult[Count - pullDistance] needs a
                                // non-negative index. For example, Count 3 and pullDistance 5 ends
                                // at 3.
                                while (losresult.Count - pullDistance < 0)
                                {
                                    pullDistance--;
                                    if (pullDistance < 1)
                                        return false;
                                }

                                // The destination is counted from the end of the line:
                                // pullDistance 1 picks the last entry and 3 the third from last.
                                // If that entry is the hunter's own field, pullDistance drops by
                                // one so the entry one place nearer the end is used.
                                if (GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Equals(losresult[losresult.Count - pullDistance]))
                                    pullDistance--;

                                // NPCActive and Waiting are added together, and the failure exit
                                // of the retry loop removes both.
                                GameManager.AddState(GameManager.GameState.NPCActive);
                                GameManager.AddState(GameManager.GameState.Waiting);
                                // From here on, both edges and vertices use block-all filters,
                                // which are stricter than the wall-and-door filter used for the
                                // line itself.
                                edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                                var vertexfilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

                                // Each failed MoveToField retries with a destination one entry
                                // nearer the line's end. The path may be at most pullDistance + 4
                                // steps, so pullDistance 3 allows 7.
                                while (!currentGhost.Profile.MoveToField(currentGhost.FieldPosition.GridPosition, losresult[losresult.Count - pullDistance], pullDistance + 4,
                                    edgefilter, vertexfilter))
                                {
                                    pullDistance--;
                                    if (pullDistance < 1)
                                    {
                                        // Undoes forcedMovement and both states added above before
                                        // reporting failure, so no half-started move is left
                                        // behind.
                                        currentGhost.Profile.forcedMovement = false;
                                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                                        GameManager.RemoveState(GameManager.GameState.Waiting);
                                        return false;
                                    }

                                }

                                // The only place the method reports success. It is reached once
                                // MoveToField has accepted a destination.
                                flag = true;
                            }
                        }
                    }
                }
            }
            else if (GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.Equals(target)))
            {
                // Selects the hunter standing on target before anything is checked. Push's hunter
                // branch makes the same call.
                GameManager.BattleManager.SelectHunterByField(target, false, true);
                // Takes the first hunter on target. The Any check above guarantees at least one
                // exists, so index 0 is present.
                var selectedhunter = GameManager.BattleManager.Hunters.Where(t => t.Position.data.GridPosition.Equals(target)).ToList()[0];

                Vertex<VertexData> startpos;
                GameManager.Pathfinding.FieldPositionToVertex(start, out startpos);

                Vertex<VertexData> endpos;
                GameManager.Pathfinding.FieldPositionToVertex(target, out endpos);

                int losdistance;
                List<Vector2i> losresult;

                var edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                // Here night vision comes from the acting ghost because the line is drawn from
                // start.
                if (GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, out losdistance, out losresult, edgefilter, currentGhost.Profile.nightVision))
                {
                    GameManager.LineOfSight.FillGaps(ref losresult, edgefilter);
                    // Counts accepted steps only. It later sets the animation length.
                    int shift = 0;
                    // Starts as DontCare. If the line has fewer than two entries, it stays
                    // DontCare and the first switch returns false.
                    DirectionAbility pulldirection = DirectionAbility.DontCare;
                    var pullTargetField = new Vector2i();
                    pullTargetField.X = selectedhunter.Position.data.GridPosition.X;
                    pullTargetField.Y = selectedhunter.Position.data.GridPosition.Y;
                    // Holds the last accepted field. The candidate falls back to it when a step is
                    // refused.
                    var backupField = new Vector2i();
                    backupField.X = selectedhunter.Position.data.GridPosition.X;
                    backupField.Y = selectedhunter.Position.data.GridPosition.Y;

                    // Each step reads the direction from the i-th entry from the end to the one
                    // before it, so the hunter repeats the line's steps backwards. Once the line
                    // runs out, the last direction is reused. For example, if the last two entries
                    // are (4,4) and (5,5), directionHelper((5,5),(4,4)) gives Bottom and the
                    // hunter moves by (-1,-1).
                    for (int i = 1; i <= pullDistance; i++)
                    {
                        if (losresult.Count - 1 - i >= 0)
                        {
                            pulldirection = directionHelper(losresult[losresult.Count - i], losresult[losresult.Count - 1 - i]);
                        }

                        // Pull applies exactly the offset directionHelper assigns to each value,
                        // moving the hunter along the line toward its start. Push applies the
                        // negated offsets.
                        switch (pulldirection)
                        {
                                case DirectionAbility.Bottom:
                                    pullTargetField.X = pullTargetField.X - 1;
                                    pullTargetField.Y = pullTargetField.Y - 1;
                                    break;
                                case DirectionAbility.Top:
                                    pullTargetField.X = pullTargetField.X + 1;
                                    pullTargetField.Y = pullTargetField.Y + 1;
                                    break;
                                case DirectionAbility.Left:
                                    pullTargetField.X = pullTargetField.X - 1;
                                    pullTargetField.Y = pullTargetField.Y + 1;
                                    break;
                                case DirectionAbility.Right:
                                    pullTargetField.X = pullTargetField.X + 1;
                                    pullTargetField.Y = pullTargetField.Y - 1;
                                    break;
                                case DirectionAbility.Topleft:
                                    pullTargetField.X = pullTargetField.X + 2;
                                    break;
                                case DirectionAbility.TopRight:
                                    pullTargetField.Y = pullTargetField.Y + 2;
                                    break;
                                case DirectionAbility.BottomLeft:
                                    pullTargetField.X = pullTargetField.X - 2;
                                    break;
                                case DirectionAbility.BottomRight:
                                    pullTargetField.Y = pullTargetField.Y - 2;
                                    break;
                                // Reached only when no neighbouring pair has been read yet. It
                                // aborts before any state is changed.
                                case DirectionAbility.DontCare:
                                UnityEngine.Debug.Log("fehler bei pull direction2");
                                return false;
                            // All nine named members are handled above, so only a value outside
                            // the enum lands here and throws.
                            default:
                                throw new ArgumentOutOfRangeException("pull");
                        }

                        // Vertices for the candidate and the last accepted field feed the
                        // line-of-sight check below, so a step is refused when a blocked edge
                        // separates them.
                        GameManager.Pathfinding.FieldPositionToVertex(pullTargetField, out startpos);
                        GameManager.Pathfinding.FieldPositionToVertex(backupField, out endpos);

                        edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                        // A step is accepted only if all of these hold: the cell exists, its layer
                        // is not 0, a block-all line of sight joins it to the previous field, and
                        // no ghost or hunter stands on it.
                        if (GameManager.Pathfinding.Grid[pullTargetField.Y][pullTargetField.X] != null
                            && (GameManager.Pathfinding.Grid[pullTargetField.Y][pullTargetField.X].layer != 0)
                            && GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, edgefilter, currentGhost.Profile.nightVision)
                            && (!GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.X == pullTargetField.X && t.FieldPosition.GridPosition.Y == pullTargetField.Y))
                            && (!GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.X == pullTargetField.X && t.Position.data.GridPosition.Y == pullTargetField.Y)))
                        {
                            // Only accepted steps advance backupField and shift, so the hunter
                            // never skips over a refused field.
                            shift++;
                            backupField.X = pullTargetField.X;
                            backupField.Y = pullTargetField.Y;
                        }
                        else
                        {
                            // After a refused step, the hunter keeps the last accepted field. A
                            // refusal on the first step means no move at all, so the method
                            // returns false before any state is added.
                            pullTargetField.X = backupField.X;
                            pullTargetField.Y = backupField.Y;
                            if (i == 1)
                                return false;
                            break;
                        }
                    }

                    // This branch adds only NPCActive, not Waiting.
                    GameManager.AddState(GameManager.GameState.NPCActive);
                    selectedhunter.Profile.forcedMovement = true;
                    // The animation lasts half a second per accepted step. For example, 3 steps
                    // take 1.5 seconds.
                    float time = .5f*shift;

                    // Moves the block marker. The current hunter's index is removed from the old
                    // vertex, Position becomes the graph vertex named "X,Y", and the index is
                    // added there. The logical position changes at once, before the tween
                    // finishes.
                    selectedhunter.Position.data.BlockedByHunter.RemoveWhere(i => (i == GameManager.BattleManager.CurrentHunter.Index));
                    selectedhunter.Position = GameManager.Pathfinding.Graph.FindFirst(pullTargetField.X + "," + pullTargetField.Y);
                    selectedhunter.Position.data.BlockedByHunter.Add(GameManager.BattleManager.CurrentHunter.Index);


                    // Moves the hunter's object with linear easing so the speed matches the
                    // per-step time. iTween calls OnPushFinished on it when done.
                    iTween.MoveTo(selectedhunter.Gameobject,
                             iTween.Hash("position", GameManager.Pathfinding.FieldToPosition(pullTargetField, false), "time", time, "oncomplete", "OnPushFinished", "easetype",
                                 iTween.EaseType.linear));

                    // The lookup uses the hunter's new field. Landing on electrified SpecialGround
                    // calls Stun on that field for 1.
                    var spg = GameManager.Pathfinding.Grid[selectedhunter.Position.data.GridPosition.Y][selectedhunter.Position.data.GridPosition.X].GetComponent<SpecialGround>();

                    if (spg != null)
                    {
                        if (spg.Ground == SpecialGround.GroundType.electrified)
                            GameManager.BattleManager.Abilities.Stun(selectedhunter.Position.data.GridPosition, 1, currentGhost);
                    }
                }
            }

            // Still false after a hunter move, because only the ghost branch sets flag.
            return flag;
        }

      /// <summary>
      /// Sets a Stunned value and shows a localized scrolling text. With a ghost on target, it
      /// stuns the passed currentGhost, whichever ghost stands there. With a hunter, it selects
      /// that hunter and then stuns BattleManager.CurrentHunter, so it relies on that selection.
      /// Stunned is assigned rather than added, and flag is never set, so the return is always
      /// false.
      /// </summary>
      public bool Stun(Vector2i target, int stunAmount, BasicGhost currentGhost)
        {
            var flag = false;
            // Localized once up front and shared by both branches.
            var stunText = Strings.FormatEx("l:SCTStunned", GameManager.DefaultResources);

            if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(target)))
            {
                currentGhost.Profile.Stunned = stunAmount;
                // The "{0}" format passes the localized text through as it is. The text is shown
                // in yellow at the ghost's position.
                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format(@"{0}", stunText), currentGhost.GameObject.transform.position, UnityEngine.Color.yellow, "ghost", 1.0F);
            }
            else if (GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.Equals(target)))
            {
                // Find returns the first hunter on target, and its Index is passed to SelectHunter
                // before CurrentHunter is read on the next line.
                GameManager.BattleManager.SelectHunter(GameManager.BattleManager.Hunters.Find(t => t.Position.data.GridPosition.Equals(target)).Index, false, true, false);
                GameManager.BattleManager.CurrentHunter.Profile.Stunned = stunAmount;
                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format(@"{0}", stunText), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, UnityEngine.Color.yellow, "hunter", 1.0F);
            }

            return flag;
        }

     
      /// <summary>
      /// Spreads a hit from the target to its eight neighbours, at most usages hits in total. The
      /// target field itself is not hit here. A ghost target spreads only to ghosts and a hunter
      /// target only to hunters. Returns true if at least one neighbour was hit.
      /// </summary>
      public bool Fork(Vector2i target, int weaponDamage, int usages)
        {
            var flag = false;
            if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(target)))
            {
                // The four (±1,±1) neighbours come first, then the four offsets of 2 along one
                // axis. These are the same offsets directionHelper recognises. List order decides
                // which units are hit when usages runs out.
                var targetFields = new List<Vector2i>();
                targetFields.Add(new Vector2i(target.X + 1, target.Y + 1));
                targetFields.Add(new Vector2i(target.X + 1, target.Y - 1));
                targetFields.Add(new Vector2i(target.X - 1, target.Y + 1));
                targetFields.Add(new Vector2i(target.X - 1, target.Y - 1));

                targetFields.Add(new Vector2i(target.X - 2, target.Y ));
                targetFields.Add(new Vector2i(target.X + 2, target.Y ));
                targetFields.Add(new Vector2i(target.X , target.Y + 2));
                targetFields.Add(new Vector2i(target.X , target.Y - 2));

                foreach (var currentField in targetFields)
                {
                    // usages of 0 or less stops before any hit. For example, usages 2 with three
                    // neighbouring ghosts hits the first two in list order.
                    if(usages<=0)
                        break;

                    // Cells without a grid object are skipped and use up no usage.
                    if(GameManager.Pathfinding.Grid[currentField.Y][currentField.X]== null)
                        continue;
                    // TeaRexling and TeaRex ghosts are not hit and use up no usage.
                    if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(currentField)&&t.Profile.ghostType!=GhostType.TeaRexling && t.Profile.ghostType!= GhostType.TeaRex))
                    {
                        // Find returns the first ghost on the field.
                        BasicGhost currentGhost = GameManager.BattleManager.Ghosts.Find(t => t.FieldPosition.GridPosition.Equals(currentField));
                        flag = true;
                        usages--;
                        // WasShot is set before damage, whether or not the ghost is destroyed.
                        currentGhost.Profile.WasShot = true;
                        // When takeDamage returns true, the ghost is removed: the loss is logged
                        // and announced, OnCaught runs, its block marker is cleared, its
                        // GameObject is destroyed after 1.5 seconds, it is dropped from Ghosts and
                        // a level-state check is scheduled in 3 seconds.
                        if (currentGhost.Profile.takeDamage(weaponDamage))
                        {
                            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") + currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogDestroyed"), UnityEngine.Color.green);
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTSummoned"), UnityEngine.Color.red, 1.0f);
                            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed, SoundGroup.Effects);
                            currentGhost.OnCaught();
                            currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => (i == currentGhost.ID));
                            UnityEngine.Object.Destroy(currentGhost.GameObject, 1.5f);
                            // The foreach walks targetFields, so removing from Ghosts here does
                            // not disturb it.
                            GameManager.BattleManager.Ghosts.Remove(currentGhost);
                            GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                        }
                    }
                }
            }
            else if (GameManager.BattleManager.Hunters.Any(h => h.Position.data.GridPosition.Equals(target)))
            {
                var targetFields = new List<Vector2i>();
                targetFields.Add(new Vector2i(target.X + 1, target.Y + 1));
                targetFields.Add(new Vector2i(target.X + 1, target.Y - 1));
                targetFields.Add(new Vector2i(target.X - 1, target.Y + 1));
                targetFields.Add(new Vector2i(target.X - 1, target.Y - 1));

                targetFields.Add(new Vector2i(target.X - 2, target.Y));
                targetFields.Add(new Vector2i(target.X + 2, target.Y));
                targetFields.Add(new Vector2i(target.X, target.Y + 2));
                targetFields.Add(new Vector2i(target.X, target.Y - 2));

                foreach (var currentField in targetFields)
                {
                    if (usages <= 0)
                        break;

                    if (GameManager.Pathfinding.Grid[currentField.Y][currentField.X] == null)
                        continue;
                    if (GameManager.BattleManager.Hunters.Any(h => h.Position.data.GridPosition.Equals(currentField)))
                    {
                        var currentHunter = GameManager.BattleManager.Hunters.Find(h => h.Position.data.GridPosition.Equals(currentField));
                        // The hunter is selected before TakeDamage is applied to it.
                        GameManager.BattleManager.SelectHunter(currentHunter.Index, false, true, false);
                        flag = true;
                        usages--;
                        // When TakeDamage returns true, the chain ends at once, even with usages
                        // left.
                        if (currentHunter.Profile.TakeDamage(weaponDamage, currentHunter, true))
                        {
                            usages = 0;
                            break;
                        }
                    }
                }
            }
            return flag;
        }

      /// <summary>
      /// Damages the eight neighbours of target: ghosts by damageGhosts and destroyable decoration
      /// by damageObjects. At night it also sets the target's room ablaze. Hunters and the target
      /// field itself take no damage here. Returns true if any ghost was hit.
      /// </summary>
      public bool Explosive(Vector2i target, int damageGhosts, int damageObjects)
        {
        var flag = false;
        var targetFields = new List<Vector2i>();
        targetFields.Add(new Vector2i(target.X + 1, target.Y + 1));
        targetFields.Add(new Vector2i(target.X + 1, target.Y - 1));
        targetFields.Add(new Vector2i(target.X - 1, target.Y + 1));
        targetFields.Add(new Vector2i(target.X - 1, target.Y - 1));

        targetFields.Add(new Vector2i(target.X - 2, target.Y));
        targetFields.Add(new Vector2i(target.X + 2, target.Y));
        targetFields.Add(new Vector2i(target.X, target.Y + 2));
        targetFields.Add(new Vector2i(target.X, target.Y - 2));

        // target must lie in a room the level knows. Otherwise an exception is thrown before
        // anything is damaged.
        if(!GameManager.Level.GetRoom(target, out var room))
            throw new Exception("Raum nicht gefunden (lichtschalter!)");

        // The room catches fire only at night. It happens before any field is damaged.
        if(GameManager.GameTimeSimulator.IsNighttime)
            room.Data.ablaze();

        foreach (var currentField in targetFields)
        {
            if (GameManager.Pathfinding.Grid[currentField.Y][currentField.X] == null)
                continue;
            // A field holding a ghost that is neither TeaRex nor TeaRexling takes ghost damage.
            // Any other field, including one held only by a TeaRex, falls through to the
            // decoration check.
            if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(currentField) && t.Profile.ghostType != GhostType.TeaRex && t.Profile.ghostType != GhostType.TeaRexling))
            {
                BasicGhost currentGhost = GameManager.BattleManager.Ghosts.Find(t => t.FieldPosition.GridPosition.Equals(currentField));
                flag = true;
                // Uses the same destruction sequence as Fork, but the scrolling text lasts 0.5
                // seconds.
                if (currentGhost.Profile.takeDamage(damageGhosts))
                {

                    GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") + currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogDestroyed"), UnityEngine.Color.green);
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTSummoned"), UnityEngine.Color.red, 0.5f);
                    GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed, SoundGroup.Effects);
                    currentGhost.OnCaught();
                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => (i == currentGhost.ID));
                    UnityEngine.Object.Destroy(currentGhost.GameObject, 1.5f);
                    GameManager.BattleManager.Ghosts.Remove(currentGhost);
                    GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                }
            }
            else if (GameManager.BattleManager.DestroyableDecoration.ContainsKey(currentField))
            {
                // Decoration damage runs as a coroutine, so it can finish after this method has
                // returned.
                Coroutiner.StartCoroutine(GameManager.BattleManager.damageSurrounding(currentField, damageObjects));
            }
        }

        return flag;
    }

      /// <summary>
      /// Moves a unit away along the line from start to target by up to pullDistance fields. With a
      /// ghost on target, the acting currentGhost itself is stepped from its own field and moved
      /// with MoveToField. With a hunter on target, that hunter is stepped and moved as in Pull.
      /// Only the ghost branch can set flag.
      /// </summary>
      public bool Push(Vector2i start, Vector2i target, int pullDistance, BasicGhost currentGhost)
        {
            var flag = false;

            if (GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.Equals(target)))
            {
                Vertex<VertexData> startpos;
                GameManager.Pathfinding.FieldPositionToVertex(start, out startpos);

                Vertex<VertexData> endpos;
                GameManager.Pathfinding.FieldPositionToVertex(target, out endpos);

                int losdistance;
                List<Vector2i> losresult;

                var edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                // As in Pull's ghost branch, night vision comes from the current hunter's profile.
                if (GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, out losdistance, out losresult, edgefilter, GameManager.BattleManager.CurrentHunter.Profile.NightVision))
                {
                    GameManager.LineOfSight.FillGaps(ref losresult, edgefilter);

                    DirectionAbility pushdirection = DirectionAbility.DontCare;
                    // The walk starts from currentGhost's field, not from the field of the ghost
                    // on target.
                    var pushTargetField = new Vector2i(0,0);

                    pushTargetField.X = currentGhost.FieldPosition.GridPosition.X;
                    pushTargetField.Y = currentGhost.FieldPosition.GridPosition.Y;
                    var backupField = new Vector2i();
                    backupField.X = currentGhost.FieldPosition.GridPosition.X;
                    backupField.Y = currentGhost.FieldPosition.GridPosition.Y;

                    // Uses the same backwards reading of the line as Pull, but applies the negated
                    // offset. For example, last entries (4,4) and (5,5) give Bottom and a move of
                    // (+1,+1).
                    for (int i = 1; i <= pullDistance; i++)
                    {
                        if (losresult.Count - 1 - i >= 0)
                        {
                            pushdirection = directionHelper(losresult[losresult.Count - i], losresult[losresult.Count - 1 - i]);
                        }

                        switch (pushdirection)
                        {
                            case DirectionAbility.Bottom:
                                pushTargetField.X = pushTargetField.X + 1;
                                pushTargetField.Y = pushTargetField.Y + 1;
                                break;
                            case DirectionAbility.Top:
                                pushTargetField.X = pushTargetField.X - 1;
                                pushTargetField.Y = pushTargetField.Y - 1;
                                break;
                            case DirectionAbility.Left:
                                pushTargetField.X = pushTargetField.X + 1;
                                pushTargetField.Y = pushTargetField.Y - 1;
                                break;
                            case DirectionAbility.Right:
                                pushTargetField.X = pushTargetField.X - 1;
                                pushTargetField.Y = pushTargetField.Y + 1;
                                break;
                            case DirectionAbility.Topleft:
                                pushTargetField.X = pushTargetField.X - 2;
                                break;
                            case DirectionAbility.TopRight:
                                pushTargetField.Y = pushTargetField.Y - 2;
                                break;
                            case DirectionAbility.BottomLeft:
                                pushTargetField.X = pushTargetField.X + 2;
                                break;
                            case DirectionAbility.BottomRight:
                                pushTargetField.Y = pushTargetField.Y + 2;
                                break;
                            // No direction has been read yet, so the push aborts before any state
                            // is added.
                            case DirectionAbility.DontCare:
                                Debug.Log("fehler bei push direction");
                                return false;
                            default:
                                throw new ArgumentOutOfRangeException("push");
                        }

                        GameManager.Pathfinding.FieldPositionToVertex(pushTargetField, out startpos);
                        GameManager.Pathfinding.FieldPositionToVertex(backupField, out endpos);

                        edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                        // Unlike the hunter branch, this check does not reject fields held by
                        // other ghosts or hunters. Success is decided by MoveToField with
                        // block-all filters below.
                        if (GameManager.Pathfinding.Grid[pushTargetField.Y][pushTargetField.X] != null
                            && (GameManager.Pathfinding.Grid[pushTargetField.Y][pushTargetField.X].layer != 0)
                            && GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, edgefilter, GameManager.BattleManager.CurrentHunter.Profile.NightVision))
                        {
                            backupField.X = pushTargetField.X;
                            backupField.Y = pushTargetField.Y;
                        }
                        else
                        {
                            pushTargetField.X = backupField.X;
                            pushTargetField.Y = backupField.Y;
                            if (i == 1)
                                return false;
                            break;
                        }
                    }

                    edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                    var vertexfilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

                    // Added before the move is attempted. The else branch removes it again on
                    // failure.
                    GameManager.AddState(GameManager.GameState.NPCActive);

                    currentGhost.Profile.forcedMovement = true;
                    // The path may be at most pullDistance + 4 steps. On failure, the state and
                    // forcedMovement are reset.
                    if (currentGhost.Profile.MoveToField(currentGhost.FieldPosition.GridPosition, pushTargetField, pullDistance + 4, edgefilter, vertexfilter))
                    {
                        // The destination cell is read only after MoveToField succeeds.
                        var spg = GameManager.Pathfinding.Grid[pushTargetField.Y][pushTargetField.X].GetComponent<SpecialGround>();
                        if (spg != null)
                        {
                            // Landing on electrified ground grants the train achievement once,
                            // guarded by Statistics.AchievementTrain. No stun is applied to the
                            // ghost here.
                            if (!GameManager.Statistics.AchievementTrain)
                            {
                                if (spg.Ground == SpecialGround.GroundType.electrified)
                                    GameManager.AchievementController.AchievementTrain();


                            }
                        }
                        flag = true;
                    }
                    else
                    {
                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                        currentGhost.Profile.forcedMovement = false;
                    }

                }
            }
            else if (GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.Equals(target)))
            {
                // Selects the hunter on target before its line is checked, as Pull does.
                GameManager.BattleManager.SelectHunterByField(target, false, true);

                Vertex<VertexData> startpos;
                GameManager.Pathfinding.FieldPositionToVertex(start, out startpos);

                Vertex<VertexData> endpos;
                GameManager.Pathfinding.FieldPositionToVertex(target, out endpos);

                int losdistance;
                List<Vector2i> losresult;
                // The Any check above guarantees a hunter on target, so index 0 exists.
                var selectedhunter = GameManager.BattleManager.Hunters.Where(t => t.Position.data.GridPosition.Equals(target)).ToList()[0];

                var edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                // Night vision comes from the acting ghost because the line starts at start.
                if (GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, out losdistance, out losresult, edgefilter, currentGhost.Profile.nightVision))
                {
                    GameManager.LineOfSight.FillGaps(ref losresult, edgefilter);

                    int shift = 0;
                    DirectionAbility pushdirection = DirectionAbility.DontCare;
                    var pushTargetField = new Vector2i();
                    pushTargetField.X = selectedhunter.Position.data.GridPosition.X;
                    pushTargetField.Y = selectedhunter.Position.data.GridPosition.Y;
                    var backupField = new Vector2i();
                    backupField.X = selectedhunter.Position.data.GridPosition.X;
                    backupField.Y = selectedhunter.Position.data.GridPosition.Y;
                    // Steps the hunter by the negated direction of the line read backwards. The
                    // loop stops at the first refused field, and a refusal on the first step
                    // returns false.
                    for (int i = 1; i <= pullDistance; i++)
                    {
                        if (losresult.Count - 1 - i >= 0)
                        {
                            pushdirection = directionHelper(losresult[losresult.Count - i], losresult[losresult.Count - 1 - i]);
                        }

                        switch (pushdirection)
                        {
                                case DirectionAbility.Bottom:
                                    pushTargetField.X = pushTargetField.X + 1;
                                    pushTargetField.Y = pushTargetField.Y + 1;
                                    break;
                                case DirectionAbility.Top:
                                    pushTargetField.X = pushTargetField.X - 1;
                                    pushTargetField.Y = pushTargetField.Y - 1;
                                    break;
                                case DirectionAbility.Left:
                                    pushTargetField.X = pushTargetField.X + 1;
                                    pushTargetField.Y = pushTargetField.Y - 1;
                                    break;
                                case DirectionAbility.Right:
                                    pushTargetField.X = pushTargetField.X - 1;
                                    pushTargetField.Y = pushTargetField.Y + 1;
                                    break;
                                case DirectionAbility.Topleft:
                                    pushTargetField.X = pushTargetField.X - 2;
                                    break;
                                case DirectionAbility.TopRight:
                                    pushTargetField.Y = pushTargetField.Y - 2;
                                    break;
                                case DirectionAbility.BottomLeft:
                                    pushTargetField.X = pushTargetField.X + 2;
                                    break;
                                case DirectionAbility.BottomRight:
                                    pushTargetField.Y = pushTargetField.Y + 2;
                                    break;
                                case DirectionAbility.DontCare:
                                UnityEngine.Debug.Log("fehler bei push direction");
                                return false;
                            default:
                                throw new ArgumentOutOfRangeException("push");
                        }

                        GameManager.Pathfinding.FieldPositionToVertex(pushTargetField, out startpos);
                        GameManager.Pathfinding.FieldPositionToVertex(backupField, out endpos);

                        edgefilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                        // Same acceptance rules as in Pull: the cell exists, its layer is not 0, a
                        // block-all line of sight joins it to the previous field, and no ghost or
                        // hunter stands on it.
                        if (GameManager.Pathfinding.Grid[pushTargetField.Y][pushTargetField.X] != null
                            && (GameManager.Pathfinding.Grid[pushTargetField.Y][pushTargetField.X].layer != 0)
                            && GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, endpos.data.GridPosition, edgefilter, currentGhost.Profile.nightVision)
                            && (!GameManager.BattleManager.Ghosts.Any(t => t.FieldPosition.GridPosition.X == pushTargetField.X && t.FieldPosition.GridPosition.Y == pushTargetField.Y))
                            && (!GameManager.BattleManager.Hunters.Any(t => t.Position.data.GridPosition.X == pushTargetField.X && t.Position.data.GridPosition.Y == pushTargetField.Y)))
                        {
                            shift++;
                            backupField.X = pushTargetField.X;
                            backupField.Y = pushTargetField.Y;
                        }
                        else
                        {
                            pushTargetField.X = backupField.X;
                            pushTargetField.Y = backupField.Y;
                            if (i == 1)
                                return false;
                            break;
                        }
                    }

                    // From here on, the sequence matches Pull: state, forcedMovement, block marker
                    // transfer, tween and electrified-ground stun.
                    GameManager.AddState(GameManager.GameState.NPCActive);
                    selectedhunter.Profile.forcedMovement = true;
                    // Half a second per accepted step. For example, 2 steps take 1.0 second.
                    float time = .5f * shift;

                    // The logical position and block marker move immediately, before the animation
                    // runs.
                    selectedhunter.Position.data.BlockedByHunter.RemoveWhere(i => (i == GameManager.BattleManager.CurrentHunter.Index));
                    selectedhunter.Position = GameManager.Pathfinding.Graph.FindFirst(pushTargetField.X + "," + pushTargetField.Y);
                    selectedhunter.Position.data.BlockedByHunter.Add(GameManager.BattleManager.CurrentHunter.Index);


                    iTween.MoveTo(selectedhunter.Gameobject,
                             iTween.Hash("position", GameManager.Pathfinding.FieldToPosition(pushTargetField, false), "time", time, "oncomplete", "OnPushFinished", "easetype",
                                 iTween.EaseType.linear));

                    // Uses the hunter's new field. Electrified SpecialGround stuns it for 1
                    // through Stun.
                    var spg = GameManager.Pathfinding.Grid[selectedhunter.Position.data.GridPosition.Y][selectedhunter.Position.data.GridPosition.X].GetComponent<SpecialGround>();

                    if (spg != null)
                    {
                        if (spg.Ground == SpecialGround.GroundType.electrified)
                            GameManager.BattleManager.Abilities.Stun(selectedhunter.Position.data.GridPosition, 1, currentGhost);
                    }


                }
            }


            // Stays false after a hunter push, because only the ghost branch sets flag.
            return flag;
        }

        /// <summary>
        /// Maps the offset from start to target to a DirectionAbility. The four (±1,±1) offsets are
        /// tested first, then the four offsets of 2 along one axis. Any other offset, including
        /// equal fields, gives DontCare. For example, start (3,3) and target (3,5) give TopRight.
        /// </summary>
        public DirectionAbility directionHelper(Vector2i start, Vector2i target)
        {
            var tempResult = start + new Vector2i(1, 1);
            // Equals here is the static object.Equals, which boxes both vectors and calls
            // Vector2i's Equals.
            if (Equals(tempResult, target))
            {
                return DirectionAbility.Top;
            }

            tempResult = start + new Vector2i(-1, 1);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.Left;
            }

            tempResult = start + new Vector2i(1, -1);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.Right;
            }

            tempResult = start + new Vector2i(-1, -1);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.Bottom;
            }

            tempResult = start + new Vector2i(0, 2);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.TopRight;
            }

            tempResult = start + new Vector2i(2, 0);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.Topleft;
            }

            tempResult = start + new Vector2i(0, -2);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.BottomRight;
            }

            tempResult = start + new Vector2i(-2, 0);
            if (Equals(tempResult, target))
            {
                return DirectionAbility.BottomLeft;
            }

            return DirectionAbility.DontCare;
        }

        /// <summary>
        /// Classifies target by quadrant relative to start, using the same signs as Electrified's
        /// steps. Top means both coordinates are not larger, Left means X is not smaller and Y is
        /// not larger, Right means X is not larger and Y is not smaller, and Bottom means both are
        /// not smaller. Ties go to the first matching test, so equal fields give Top, and start
        /// (5,5) with target (5,8) gives Right.
        /// </summary>
        public Direction directionHelperForBiggerDistances(Vector2i start, Vector2i target)
        {
            if (start.X >= target.X
            && start.Y >= target.Y)
            {
                return Direction.Top;
            }

            if (start.X <= target.X
            && start.Y >= target.Y)
            {
                return Direction.Left;
            }

            if (start.X >= target.X
            && start.Y <= target.Y)
            {
                return Direction.Right;
            }

            if (start.X <= target.X
            && start.Y <= target.Y)
            {
                return Direction.Bottom;
            }

            return Direction.DontCare;
        }

      /// <summary>
      /// Fires up to directions + 1 lightning bolts from the ghost's field. Each bolt uses a
      /// different one of the four Direction values, in shuffled order. Directions are tried until
      /// one has a field in line of sight within 5 steps; the farthest such field sets the reach,
      /// electrifiedDamage hits hunters along it, and an effect object is tweened there. A
      /// direction that finds nothing is used up as well.
      /// </summary>
      public void Electrified(BasicGhost start, int directions)
        {
            // Shuffled once, so the order of directions is random across all bolts of this call.
            var remainingDirections = allDirections();

            remainingDirections.Shuffle();

            Vertex<VertexData> startpos;
            GameManager.Pathfinding.FieldPositionToVertex(start.FieldPosition.GridPosition, out startpos);

            // Without a vertex for the ghost's field, no line of sight can be drawn, so the method
            // stops before spawning anything.
            if (startpos == null)
            {
                UnityEngine.Debug.Log("PROBLEM electrified1");
                return;
            }

            // i runs from 0 to directions inclusive, so directions 1 allows two bolts. The loop
            // also stops once all four directions are used.
            for (int i = 0; i <= directions && remainingDirections.Count > 0; i++)
            {
                // One effect is spawned per bolt at the ghost's position, nudged 0.01 in z, even
                // when no direction then hits.
                var temp = start.Profile.gameObject.transform.position;
                temp.z += .01f;

                var effect =
                    (UnityEngine.GameObject)UnityEngine.Object.Instantiate(GameManager.PrefabManager.Electrified,
                        temp, UnityEngine.Quaternion.identity);

                Vertex<VertexData> ghostClickPosition;
                int lastLosDistance;
                List<Vector2i> losResult;
                var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);

                var range = 5;
                bool isAlreadyDamaged = false;
                // (0,0) marks that no field was scanned. It is checked after the direction loop.
                var lastField = new Vector2i(0, 0);
                // Takes the first remaining direction, scans it, removes it and repeats until a
                // hit occurs or no directions remain.
                do
                {
                    switch (remainingDirections[0])
                    {
                        // Top steps (-1,-1) per unit of range. The scan starts 5 fields out and
                        // moves inward, so the farthest field that exists and is in line of sight
                        // wins.
                        case Direction.Top:
                        {
                            range = 5;
                            do
                            {
                                if (range == 0)
                                    break;
                                lastField =
                                    new Vector2i(start.FieldPosition.GridPosition.X - range, start.FieldPosition.GridPosition.Y - range);

                                GameManager.Pathfinding.FieldPositionToVertex(lastField, out ghostClickPosition);
                                // range is decremented before the checks, so on a hit range + 1 is
                                // the distance of the field found. For example, a hit at 5 fields
                                // calls electrifiedDamage with 5 and leaves range at 4.
                                range--;
                                if (ghostClickPosition == null)
                                    continue;

                                // Night vision is passed as true, so the time of day does not
                                // limit the bolt.
                                if (!GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, ghostClickPosition.data.GridPosition,
                                    out lastLosDistance, out losResult, edgeFilter, true)) continue;

                                // Top and Bottom play the "NS" animation, while Left and Right
                                // play "EW".
                                effect.GetComponent<tk2dSpriteAnimator>().Play("NS");
                                isAlreadyDamaged = true;

                                electrifiedDamage(startpos.data.GridPosition, Direction.Top, (range + 1));
                            } while (!isAlreadyDamaged);

                        }
                            break;

                        // Bottom steps (+1,+1) per unit of range and otherwise follows Top's scan.
                        case Direction.Bottom:
                        {
                            range = 5;
                            do
                            {
                                if (range == 0)
                                    break;
                                lastField =
                                    new Vector2i(start.FieldPosition.GridPosition.X + range, start.FieldPosition.GridPosition.Y + range);

                                GameManager.Pathfinding.FieldPositionToVertex(lastField, out ghostClickPosition);
                                range--;
                                if (ghostClickPosition == null)
                                    continue;

                                if (!GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition,
                                    ghostClickPosition.data.GridPosition,
                                    out lastLosDistance, out losResult, edgeFilter, true)) continue;

                                effect.GetComponent<tk2dSpriteAnimator>().Play("NS");
                                isAlreadyDamaged = true;


                                electrifiedDamage(startpos.data.GridPosition, Direction.Bottom, (range + 1));
                            } while (!isAlreadyDamaged);

                        }
                            break;

                        // Left steps (+1,-1) per unit of range.
                        case Direction.Left:
                        {
                            range = 5;
                            do
                            {
                                if (range == 0)
                                    break;
                                lastField =
                                    new Vector2i(start.FieldPosition.GridPosition.X + range, start.FieldPosition.GridPosition.Y - range);

                                GameManager.Pathfinding.FieldPositionToVertex(lastField, out ghostClickPosition);
                                range--;
                                if (ghostClickPosition == null)
                                    continue;

                                if (!GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition, ghostClickPosition.data.GridPosition,
                                    out lastLosDistance, out losResult, edgeFilter, true)) continue;

                                effect.GetComponent<tk2dSpriteAnimator>().Play("EW");
                                isAlreadyDamaged = true;


                                electrifiedDamage(startpos.data.GridPosition, Direction.Left, (range + 1));
                            } while (!isAlreadyDamaged);

                        }
                            break;

                        // Right steps (-1,+1) per unit of range.
                        case Direction.Right:
                        {
                            range = 5;
                            do
                            {
                                if (range == 0)
                                    break;
                                lastField =
                                    new Vector2i(start.FieldPosition.GridPosition.X - range, start.FieldPosition.GridPosition.Y + range);

                                GameManager.Pathfinding.FieldPositionToVertex(lastField, out ghostClickPosition);
                                range--;
                                if (ghostClickPosition == null)
                                    continue;

                                if (!GameManager.LineOfSight.HasLineOfSight(startpos.data.GridPosition,
                                    ghostClickPosition.data.GridPosition, out lastLosDistance, out losResult, edgeFilter, true)) continue;

                                effect.GetComponent<tk2dSpriteAnimator>().Play("EW");
                                isAlreadyDamaged = true;


                                electrifiedDamage(startpos.data.GridPosition, Direction.Right, (range + 1));
                            } while (!isAlreadyDamaged);

                        }
                            break;

                        // allDirections supplies only the four handled values, so this branch only
                        // logs.
                        default:
                            UnityEngine.Debug.Log("fehler bei direction");
                            break;

                    }
                    // The direction is removed whether or not it hit, so later bolts cannot reuse
                    // it.
                    remainingDirections.RemoveAt(0);
                } while (!isAlreadyDamaged && remainingDirections.Count > 0);

                // Returning here ends all remaining bolts, not just the current one.
                if ((lastField.X == 0) && (lastField.Y == 0))
                    return;

                // The tween time is MovementSpeed times range, where range is already one less
                // than the hit distance. For example, a hit at 5 with MovementSpeed 0.1 takes 0.4
                // seconds. ElectrifiedFinished receives the effect object when the tween
                // completes.
                iTween.MoveTo(effect,
                    iTween.Hash("position", GameManager.Pathfinding.FieldToPosition(lastField, false), "time", start.Profile.MovementSpeed * range, "oncomplete",
                        "ElectrifiedFinished", "oncompleteparams", effect,
                        "easetype", iTween.EaseType.linear));
            }
        }

      /// <summary>
      /// Damages every hunter on the straight line of range + 1 fields from start in the given
      /// Direction, counting start itself. Ghosts are not affected, and there is no line-of-sight
      /// check per field. In phases One and Two a hit deals 2 with no stun. In later phases it
      /// deals 4, plus 1 stun when TakeDamage returns false.
      /// </summary>
      public void electrifiedDamage(Vector2i start, Direction direction, int range)
        {
            int damageGhosts = 0;
            int stunTime = 0;

            // Only phases One and Two get the weaker, stun-free bolt. Every other phase takes the
            // else branch.
            if (GameManager.Phase == GameManager.GamePhase.One || GameManager.Phase == GameManager.GamePhase.Two)
            {
                damageGhosts = 2;
            }
            else
            {
                stunTime = 1;
                damageGhosts = 4;
            }

            var newPos = new Vector2i(0, 0);

            // The bound is inclusive. For example, start (10,10), Top and range 5 check (10,10)
            // down to (5,5), six fields.
            for (int i = 0; i <= range; i++)
            {
                switch (direction)
                {
                    case Direction.Bottom:
                        newPos = new Vector2i(start.X + (1 * i), start.Y + (1 * i));
                        // All hunters on the line are hit. The scan does not stop at the first
                        // hunter.
                        if (GameManager.BattleManager.Hunters.Any(hunter => hunter.Position.data.GridPosition.Equals(newPos)))
                        {
                            // Takes the first hunter on this field. The Any check guarantees one
                            // exists.
                            var targetedHunter = GameManager.BattleManager.Hunters.Where(hunter => hunter.Position.data.GridPosition.Equals(newPos)).ToList()[0];

                            // The log uses the last space-separated word of the hunter's name. A
                            // single-word name is used whole.
                            GameManager.BattleLog.Add(((targetedHunter.Profile.Name.Split(' '))[(targetedHunter.Profile.Name.Split(' ')).Count() - 1]) + GameManager.Localization.GetString("BattlelogSuffers") + damageGhosts + GameManager.Localization.GetString("BattlelogDMGLightning"), UnityEngine.Color.yellow);

                            // The stun is added to the existing Stunned, and only when TakeDamage
                            // returns false. In phases One and Two stunTime is 0, so Stunned is
                            // unchanged.
                            if (!targetedHunter.Profile.TakeDamage(damageGhosts, targetedHunter, false))
                            {
                                targetedHunter.Profile.Stunned = targetedHunter.Profile.Stunned + stunTime;
                            }
                        }
                        break;

                    case Direction.Top:
                        // Top steps (-1,-1), matching Electrified's Top scan.
                        newPos = new Vector2i(start.X - (1 * i), start.Y - (1*i));
                        if (GameManager.BattleManager.Hunters.Any(hunter => hunter.Position.data.GridPosition.Equals(newPos)))
                        {
                            var targetedHunter = GameManager.BattleManager.Hunters.Where(hunter => hunter.Position.data.GridPosition.Equals(newPos)).ToList()[0];
                            GameManager.BattleLog.Add(((targetedHunter.Profile.Name.Split(' '))[(targetedHunter.Profile.Name.Split(' ')).Count() - 1]) + GameManager.Localization.GetString("BattlelogSuffers") + damageGhosts + GameManager.Localization.GetString("BattlelogDMGLightning"), UnityEngine.Color.yellow);
                            if (!targetedHunter.Profile.TakeDamage(damageGhosts, targetedHunter, false))
                            {
                                targetedHunter.Profile.Stunned = targetedHunter.Profile.Stunned + stunTime;
                            }
                        }
                        break;


                    case Direction.Left:
                        // Left steps (+1,-1), matching Electrified's Left scan.
                        newPos = new Vector2i(start.X + (1 * i), start.Y - (1 * i));
                        if (GameManager.BattleManager.Hunters.Any(hunter => hunter.Position.data.GridPosition.Equals(newPos)))
                        {
                            var targetedHunter = GameManager.BattleManager.Hunters.Where(hunter => hunter.Position.data.GridPosition.Equals(newPos)).ToList()[0];
                            GameManager.BattleLog.Add(((targetedHunter.Profile.Name.Split(' '))[(targetedHunter.Profile.Name.Split(' ')).Count() - 1]) + GameManager.Localization.GetString("BattlelogSuffers") + damageGhosts + GameManager.Localization.GetString("BattlelogDMGLightning"), UnityEngine.Color.yellow);
                            if (!targetedHunter.Profile.TakeDamage(damageGhosts, targetedHunter, false))
                            {
                                targetedHunter.Profile.Stunned = targetedHunter.Profile.Stunned + stunTime;
                            }
                        }
                        break;

                    case Direction.Right:
                        // Right steps (-1,+1), matching Electrified's Right scan.
                        newPos = new Vector2i(start.X - (1 * i), start.Y + (1 * i));
                        if (GameManager.BattleManager.Hunters.Any(hunter => hunter.Position.data.GridPosition.Equals(newPos)))
                        {
                            var targetedHunter = GameManager.BattleManager.Hunters.Where(hunter => hunter.Position.data.GridPosition.Equals(newPos)).ToList()[0];
                            GameManager.BattleLog.Add(((targetedHunter.Profile.Name.Split(' '))[(targetedHunter.Profile.Name.Split(' ')).Count() - 1]) + GameManager.Localization.GetString("BattlelogSuffers") + damageGhosts + GameManager.Localization.GetString("BattlelogDMGLightning"), UnityEngine.Color.yellow);
                            if (!targetedHunter.Profile.TakeDamage(damageGhosts, targetedHunter, false))
                            {
                                targetedHunter.Profile.Stunned = targetedHunter.Profile.Stunned + stunTime;
                            }
                        }
                        break;

                    // Any other Direction, such as DontCare, damages nothing on this field.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Picks one of the four directions at random by shuffling a fresh list and taking its
        /// first entry.
        /// </summary>
        public Direction randomDirection()
        {
            var remainingDirections = new List<Direction>();
            remainingDirections.Add(Direction.Bottom);
            remainingDirections.Add(Direction.Top);
            remainingDirections.Add(Direction.Left);
            remainingDirections.Add(Direction.Right);
            remainingDirections.Shuffle();
            return remainingDirections[0];
        }

        /// <summary>
        /// Builds a new list on each call, so Electrified can shuffle and remove from it without
        /// affecting any other caller.
        /// </summary>
        public List<Direction> allDirections()
        {
            return new List<Direction>() {Direction.Bottom, Direction.Top, Direction.Left, Direction.Right};
        }

        #endregion
    }
}
