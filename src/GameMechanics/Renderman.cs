/*
 * Runs a teleporting ghost whose turn zeroes its action and movement points at the start. After
 * the trap check it teleports at random. At night, in a garden or graveyard room, it lights the
 * room and sets its motion-sensor counter. It then checks line of sight from every living hunter.
 * Each hunter that sees it is selected, shown a panic text and made to panic, while the ghost
 * becomes visible and is marked discovered once. If no hunter sees it, the ghost is hidden again.
 */
using System;
using System.Linq;

using UnityEngine;

using Garvetra.Pathfinding.Core;
using Garvetra.Helper;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class Renderman : BasicGhost
	{
		public override void Act()
		{			
			// Points are zeroed and NPCActive removed before base.Act, so this ghost's active
			// state is over as soon as Act starts; the rest of the turn runs within this one call.
			Profile.CurrentAPs = 0;
			Profile.CurrentMPs = 0;
			GameManager.RemoveState(GameManager.GameState.NPCActive);
			base.Act();

			// With the points zeroed above, this fires only if base.Act leaves the count negative.
			if (Profile.CurrentAPs < 0)
			{
				UnityEngine.Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}

			if (Profile.firstAction)
			{
				Profile.TrapCheck = true;
				Profile.firstAction = false;

                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
	            {
		            return;
	            }

                if (Profile.Electrified > 0)
                {
                    GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);
                }
            }

            // The teleport comes after the trap check and before the room and sighting checks, so
            // those use the new position.
            GameManager.BattleManager.BehaviourActions.randomTeleport(this);

	        if (GameManager.GameTimeSimulator.IsNighttime)
	        {
		        RoomEntity currentRoom;
		        if (!GameManager.Level.GetRoom(FieldPosition.GridPosition, out currentRoom))
			        throw new Exception("Raum nicht gefunden (geister sightings!)");

		        // RoomType is compared as an exact string; only Garden and Graveyard take this
		        // path.
		        if (currentRoom.Data.RoomType.Equals("Garden") || currentRoom.Data.RoomType.Equals("Graveyard"))
		        {
			        // Each such call sets motionSensorRounds back to 3, and lights the room if it
			        // is dark.
			        currentRoom.Data.motionSensorRounds = 3;
			        if (!currentRoom.Data.IsLit)
				        currentRoom.Data.IsLit = true;
		        }
	        }

	        bool hunterOnField = false;

	        Vertex<VertexData> ghostV;
	        GameManager.Pathfinding.FieldPositionToVertex(FieldPosition.GridPosition, out ghostV);
	        foreach (var h in GameManager.BattleManager.Hunters)
	        {
		        if(h.Profile.isDead)
			        continue;

		        Vertex<VertexData> hunterPosition;
		        GameManager.Pathfinding.FieldPositionToVertex(h.Position.data.GridPosition, out hunterPosition);
		        // Walls and doors block sight; a new filter is built for each hunter.
		        FilterEdges<EdgeData, VertexData> PathfindingFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
		        if (GameManager.LineOfSight.HasLineOfSight(hunterPosition.data.GridPosition, ghostV.data.GridPosition, PathfindingFilter))
		        {
			        hunterOnField = true;
			        // OnDiscovered runs only on the first sighting, because Discovered stays set
			        // afterwards.
			        if (!Profile.Discovered)
			        {
				        Profile.Discovered = true;
				        OnDiscovered();
			        }
			        this.GameObject.renderer.enabled = true;
					Profile.IsSighted = true;

			        // Each hunter with sight becomes CurrentHunter in turn, so the text and panic
			        // below apply to that hunter.
			        GameManager.BattleManager.SelectHunter(h.Index, false, true);

			        string pani = Strings.FormatEx("l:SCTPanik", GameManager.DefaultResources);
			        GameManager.ScrollingCombatText.HUDTextTransformed(String.Format("{0}", pani),
				        GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.red, "hunter", 1f);
			        // lastDamageTaken is set to 100 just before Panic is called.
			        GameManager.BattleManager.CurrentHunter.Profile.lastDamageTaken = 100;
			        GameManager.BattleManager.CurrentHunter.Profile.Panic();
		        }
	        }
	        // Plays the Teleport animation, then sets Walk as the current animation and plays it
	        // as a directed one.
	        Profile.PlayAnimation ("Teleport");
			Profile.CurrentAnimation="Walk";
			Profile.PlayDirectedAnimation(true);
	        // Visibility is decided after all hunters are checked: the ghost is hidden only if
	        // none had sight.
	        if (!hunterOnField)
	        {
		        this.GameObject.renderer.enabled = false;
				Profile.IsSighted = false;
	        }
        }

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// Sets hasAttacked but plays no attack sound.
			if (!Profile.hasAttacked)
			{
				Profile.hasAttacked = true;
			}
			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{
			GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);
			if (GameManager.ContainsState (GameManager.GameState.NPCActive))
				GameManager.RemoveState (GameManager.GameState.NPCActive);
		}

		public override void ActionOnNodeFinished()
		{
            
        }

        public override void OnHit()
        {
        }

        public override void OnDiscovered ()
        {
	        // Discovery plays the noise sound and reports to the achievement controller; there is
	        // no shoutout roll.
	        GameManager.SoundManager.Play2DSound(GameManager.SoundManager.RendermanRauschen, SoundGroup.Effects);
			GameManager.AchievementController.Renderman();
        }

		public override void Prepare()
        {
		    // Loads profile 13 and adds the Teleport ability before refreshing points and calling
		    // base.Prepare.
		    Profile.Load(13);
		    Profile.Abilities.Add(new GhostSpecialAbility("Teleport", false));
			Profile.RefreshAP();

      		base.Prepare();				
		}
	}
}
