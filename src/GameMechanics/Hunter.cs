/*
 * Controls one hunter on the battle grid: it fires the hunter's weapon, walks it along a found
 * path one tile at a time, and handles puddles, electrified ground, panic and death. It also
 * reveals ghosts, animals and rooms, and picks directed animations and voice shoutouts. A walk
 * starts in MoveToField, which stores Path and tweens to its first vertex; iTween then calls
 * OnNodeFinished by name after every tile until OnPathFinished, Slip or OnPathFinishedSlip ends
 * it. Path, _currentNodeIndex, CurrentAction and stopNextStep are shared by these callbacks, and
 * OnPathFinished and OnPathFinishedSlip remove the NPCActive and Waiting game states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using HutongGames.PlayMaker.Actions;
using SimpleSQL;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using System.Runtime.CompilerServices;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class Hunter : MonoBehaviour
    {
        /// <summary>
        /// Action still to be done when the current walk ends; OnPathFinished switches on it. Die
        /// and Panic finish the walk in their own way and return early, while UseDoor, UseLight,
        /// PlaceTrap and PickupTrap run at ActionTargetField after arrival. An interrupted walk
        /// turns every value other than Panic into Nothing first, so those deferred actions only
        /// happen when the path is completed.
        /// </summary>
        public enum BattleAction
        {
            Nothing,
            PlaceTrap,
            PickupTrap,
            UseDoor,
            UseLight,
            Die,
            Panic
        }

        /// <summary>
        /// Picks the base clip in SetCorrectIdleAnimation: Idle yields "Idle" and Walking yields
        /// "Walk", before the optional "_Gun" part and the direction suffix are added.
        /// </summary>
        public enum BattleStance
        {
            Idle,
            Walking
        }

        /// <summary>
        /// Route of the current or last walk, with the start tile as its first vertex. MoveToField,
        /// Slip and HowLongWouldBeYourPath all assign it, so even a length query replaces the path
        /// a walking hunter is following; OnNodeFinished and OnPathFinished index it with
        /// _currentNodeIndex.
        /// </summary>
        private Path<Vertex<VertexData>> _path;
        /// <summary>
        /// True from the moment MoveToField starts a walk until one of the finishing methods clears
        /// it; OnNodeFinished sets it again for each tile.
        /// </summary>
        public bool _isWalking;
        /// <summary>
        /// Index into Path of the vertex last reached. MoveToField resets it to 0 and
        /// OnNodeFinished increments it after each tile. Early stops step it back where needed,
        /// because OnPathFinished books the hunter onto Path at this index and must land it on the
        /// tile it really stands on.
        /// </summary>
        public int _currentNodeIndex;
        /// <summary>
        /// Seconds an iTween MoveTo takes per tile when MoveToField is called without speedSet; 0.5
        /// means two tiles per second.
        /// </summary>
        public float MovementSpeed = 0.5f;
        /// <summary>
        /// Base clip name without a direction. PlayDirectedAnimation appends _N, _W, _E or _S and
        /// PlayAnimation prefixes f_ for female hunters, so "Idle_Gun" facing Right becomes
        /// "Idle_Gun_E" or "f_Idle_Gun_E".
        /// </summary>
        public string CurrentAnimation = "idle";
        /// <summary>
        /// Tile the deferred CurrentAction is carried out on after the walk; for PlaceTrap and
        /// PickupTrap the hunter is also turned toward it.
        /// </summary>
        public Vector2i ActionTargetField = new Vector2i(0, 0);
        /// <summary>
        /// Tween time per tile for the running walk, chosen in MoveToField from MovementSpeed or
        /// the speed argument; Slip adds half of it for every tile slid.
        /// </summary>
        private float currentSpeed;
        /// <summary>
        /// Direction used for the clip suffix; AutoFacing sets it toward a target and
        /// AdaptOrientation toward the next path vertex.
        /// </summary>
        public Direction Facing = Direction.Right;
        /// <summary>
        /// Abilities of the current weapon that Attack acts on after a shot; updateWeaponAbilities
        /// rebuilds the list before every shot.
        /// </summary>
        private List<SpecialAbility> WeaponAbilities = new List<SpecialAbility>();
        /// <summary>
        /// Set when the step just started revealed a new ghost; the next OnNodeFinished clears it
        /// and ends the walk as interrupted instead of going on.
        /// </summary>
        private bool stopNextStep = false;
        public Management.Hunter GUIHunter;

        /// <summary>
        /// Full target position, z included, for a step out of a door tile along the +1/+1 or -1/+1
        /// diagonal into another room. The tween keeps the old z, and OnNodeFinished snaps to this
        /// position while setTargetZNextNode is set.
        /// </summary>
        private Vector3 targetZNextNode;

        private bool setTargetZNextNode = false;

        /// <summary>
        /// Door-frame children of the previous (1) and next (2) tile whose z was shifted around the
        /// hunter's target z for a room-changing step. OnNodeFinished moves them back and nulls
        /// these references once the step is over.
        /// </summary>
        private GameObject frameV1;
        private GameObject frameH1;
        private GameObject frameV2;
        private GameObject frameH2;
        /// <summary>
        /// Positions of the four frames before the z shift. A non-null frameH1 or frameH2 is what
        /// makes OnNodeFinished restore that tile's H and V frames together.
        /// </summary>
        private Vector3 frameV1OldPosition;
        private Vector3 frameV2OldPosition;
        private Vector3 frameH1OldPosition;
        private Vector3 frameH2OldPosition;

        /// <summary>
        /// Deferred action for the running walk. Besides OnPathFinished, MoveToField,
        /// OnNodeFinished and nodeFinishedJob also read it, so that Panic and Die moves skip
        /// blocking checks, experience gains and hazards, and open doors on their way.
        /// </summary>
        public BattleAction CurrentAction = BattleAction.Nothing;

        /// <summary>
        /// Shortest sight distance the weapon may fire at: 0 allows any distance, and otherwise it
        /// is the MinDistance ability value plus one.
        /// </summary>
        private int weaponMinDistance;

        public GameObject MarkerSprite;

        public UISlider Lifebar;
        public UISlider Lifebar2;

        public GameObject AP1;
        public GameObject AP2;

        private bool _selected;

        public AutoSizeShoutoutBubble ShoutoutSizer;

        public Path<Vertex<VertexData>> Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Setting the flag also shows or hides MarkerSprite, so the selection marker always
        /// follows the flag.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                MarkerSprite.SetActive(value);
            }
        }

        /// <summary>
        /// Shows one pip per remaining point, up to two, through GameObject activity: 0 hides both,
        /// 1 shows AP1 only, and 2 or more shows both.
        /// </summary>
        public
        void SetActiveAPDisplay(int APAmount)
        {
            AP1.gameObject.SetActive(APAmount >= 1);
            AP2.gameObject.SetActive(APAmount >= 2);
        }

        /// <summary>
        /// Turns off only the pip sprites' renderers and leaves GameObject activity alone, so the
        /// count set by SetActiveAPDisplay comes back unchanged with ShowAPDisplay.
        /// </summary>
        public
        void HideAPDisplay()
        {
            AP1.GetComponent<UISprite>().enabled = false;
            AP2.GetComponent<UISprite>().enabled = false;
        }

        /// <summary>
        /// Re-enables both pip renderers; a pip whose GameObject SetActiveAPDisplay deactivated
        /// still stays hidden.
        /// </summary>
        public
        void ShowAPDisplay()
        {
            AP1.GetComponent<UISprite>().enabled = true;
            AP2.GetComponent<UISprite>().enabled = true;
        }

        /// <summary>
        /// Fires the main weapon and returns true only when a shot was taken, hit or miss. The
        /// target tile must hold a ghost or a destroyable decoration, the selected field must be in
        /// sight with walls and doors blocking, and the distance must reach weaponMinDistance.
        /// Otherwise a message may show, Waiting is removed and false is returned with nothing
        /// spent. target chooses the ghost, while FieldSelector.selectedField drives sight, beam
        /// and facing, so both must name the same tile. A hit applies damage and weapon abilities;
        /// a miss sends a beam to a random nearby tile.
        /// </summary>
        public
        bool Attack(Vector2i start, Vector2i target)
        {
            var currentWeapon = getMainWeapon();


            // A weapon with Range 0 cannot fire: the method returns false before any point is
            // spent. When no weapon was usable, getMainWeapon has already removed Waiting outside
            // level 37.
            if (currentWeapon.Range == 0)
            {
                //Error
                Debug.Log("Keine Waffe erhalten! Problem!");
                return false;
            }

            // A ghost on the target tile decides the branch; without one, only a key in
            // DestroyableDecoration makes the tile a valid target.
            bool isGhost =
                GameManager.BattleManager.Ghosts.Any(
                    t => t.FieldPosition.GridPosition.Equals(target));
            if (isGhost ||
                GameManager.BattleManager.DestroyableDecoration.ContainsKey(target))
            {
                // Vertices for the shooter's tile and the selected field; their grid positions
                // feed the sight test, so the shot is aimed at the selected field.
                Vertex<VertexData> v1;
                GameManager.Pathfinding.FieldPositionToVertex(GUIHunter.Position.data.GridPosition, out v1);
                Vertex<VertexData> v2;
                GameManager.Pathfinding.FieldPositionToVertex(GameManager.FieldSelector.selectedField, out v2);


                // Must run before the distance test, because it sets weaponMinDistance and the
                // ability list for this weapon.
                updateWeaponAbilities(currentWeapon);

                List<Vector2i> lineOfSightTiles;
                int distance;

                // Walls and doors block the shot. The last argument is true here, where
                // drawWeaponBeam and Sightings pass the hunter's NightVision, so this test does
                // not vary with that profile value.
                FilterEdges<EdgeData, VertexData> edgeFilter =
                    new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                if (GameManager.LineOfSight.HasLineOfSight(v1.data.GridPosition, v2.data.GridPosition, out distance,
                    out lineOfSightTiles, edgeFilter, true))
                {
                    // Example: a MinDistance ability with Value 2 gives weaponMinDistance 3. A
                    // target at distance 2 then only shows the minimum-range text, and the method
                    // falls through to return false.
                    if (distance >= weaponMinDistance)
                    {
                        // Gap filling completes the tile list that the miss branch later draws its
                        // stray target from.
                        GameManager.LineOfSight.FillGaps(ref lineOfSightTiles, edgeFilter);

                        StopWeaponBeams();

                        AutoFacing(GUIHunter.Position.data.GridPosition, GameManager.FieldSelector.selectedField);

                        // Firing ends the hunter's movement for this action: movement points are
                        // cleared here, and an action point is consumed further down.
                        GUIHunter.Profile.CurrentMPs = 0;
                        // Shoot plays at once, and Idle_Gun is queued through PlayQueuedAnimation
                        // to start when the Shoot clip completes, both in the direction AutoFacing
                        // just chose.
                        CurrentAnimation = "Shoot";
                        PlayDirectedAnimation();
                        CurrentAnimation = "Idle_Gun";
                        PlayDirectedAnimation(true);

                        // The sound is keyed by the weapon's type string, and any unknown type
                        // plays the basic weapon sound.
                        switch (currentWeapon.WeaponType)
                        {
                            case "Basic":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponBasic,
                                    SoundGroup.Effects);
                                break;
                            case "Shocker":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponElektroshocker,
                                    SoundGroup.Effects);
                                break;
                            case "Explosive":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponExplosion,
                                    SoundGroup.Effects);
                                break;
                            case "Pusher":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponPusher,
                                    SoundGroup.Effects);
                                break;
                            case "Sucker":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponSucker,
                                    SoundGroup.Effects);
                                break;
                            case "LongRanged":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponLongRanged,
                                    SoundGroup.Effects);
                                break;
                            case "Artillery":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponArtillery,
                                    SoundGroup.Effects);
                                break;
                            case "Fork":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponFork,
                                    SoundGroup.Effects);
                                break;
                            case "Combi":
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponCombi,
                                    SoundGroup.Effects);
                                break;
                            default:
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.WeaponBasic,
                                    SoundGroup.Effects);
                                break;
                        }

                        // Ghosts must hold at least one entry, because slot 0 is the fallback
                        // ghost whose Evade is also used when the target is decoration.
                        BasicGhost currentGhost = GameManager.BattleManager.Ghosts[0];
                        if (isGhost)
                        {
                            currentGhost =
                                GameManager.BattleManager.Ghosts.Find(
                                    t => t.FieldPosition.GridPosition.Equals(target));

                            // A TeaRexling hit is redirected to the ghost in slot 0, which then
                            // takes the hit flags, damage and abilities below; Sightings likewise
                            // reveals slot 0 when a TeaRex or TeaRexling is seen.
                            if (currentGhost.Profile.ghostType == GhostType.TeaRexling)
                            {
                                currentGhost = GameManager.BattleManager.Ghosts[0];
                            }

                            // Set before the hit roll, so a missed shot still marks the ghost as
                            // hit by this hunter's index.
                            currentGhost.Profile.wasHitByHunterIndex = GUIHunter.Index;
                            currentGhost.Profile.wasHit = true;
                        }


                        // For decoration shots this is the slot-0 ghost's evade, so decoration is
                        // exactly as hard to hit as that ghost.
                        int ghostEvade = currentGhost.Profile.Evade;

                        if (hitTest(distance, currentWeapon, ghostEvade))
                        {
                            drawWeaponBeam(GUIHunter.Position.data.GridPosition, GameManager.FieldSelector.selectedField);
                            // Stays true while the ghost is still on the field and turns false
                            // once the ghost is removed below; the Pull, Push, Combination, Fork
                            // and Stun cases check it, so they never act on a removed ghost.
                            bool ghostShouldBeDestroyed = true;

                            if (isGhost)
                            {
                                currentGhost.Profile.WasShot = true;


                                // With int arguments Random.Range(0, 101) returns 0 to 100, so <=
                                // 2 gives 3 chances in 101. A shoutout pushes shoutoutLimiter 3
                                // seconds ahead, which holds back every shoutout check in this
                                // class until then.
                                if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 2)
                                {
                                    Shoutout(GUIHunter.Profile.Gender, ShoutoutType.Getroffen, true);
                                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                                }

                                // A ghost with life of at least 1, or a summoned one, gets a
                                // normal hit entry with the weapon damage. Any other ghost is
                                // logged as immune and triggers the tutorial once, yet the damage
                                // still goes to takeDamage below.
                                if (currentGhost.Profile.life >= 1 || currentGhost.Profile.summoned)
                                {
                                    // Only the last space-separated word of the hunter's name is
                                    // logged; a name without spaces is used whole.
                                    GameManager.BattleLog.Add(
                                        GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                        GameManager.Localization.GetString("BattlelogHits") +
                                        currentGhost.Profile.LocalizedGhostType +
                                        GameManager.Localization.GetString("BattlelogDeals") +
                                        currentWeapon.DamageGhosts +
                                        GameManager.Localization.GetString("BattlelogDamage"), Color.green);
                                }
                                else
                                {
                                    GameManager.BattleLog.Add(
                                        GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                        GameManager.Localization.GetString("BattlelogImmune2") +
                                        currentGhost.Profile.LocalizedGhostType +
                                        GameManager.Localization.GetString("BattlelogImmune3"), Color.red);
                                    // Outside tutorial levels the immunity tutorial appears once:
                                    // TutorialImmun is set before it shows, and each literal
                                    // backslash-n pair in the localized text becomes a real line
                                    // break.
                                    if (!GameManager.BattleManager.tutorialLevel && !GameManager.Statistics.TutorialImmun)
                                    {
                                        GameManager.Statistics.TutorialImmun = true;
                                        GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                                        GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                                        GameManager.TutorialWaitingForClick = true;
                                        GameManager.GuiReference.Tutorial.Show(
                                            GameManager.Localization.GetString("TutorialImmunHeader"),
                                            GameManager.Localization.GetString("TutorialImmun")
                                                .Replace("\\n",
                                                    Environment.NewLine), true);
                                    }
                                }

                                // Aim experience comes with every ghost hit, immune or not.
                                GUIHunter.Profile.GainEP(HunterProfile.ProfileValue.Aim,
                                    GameManager.BattleManager.GainEP_Aim_HitGhost);
                                // A true result from takeDamage is handled as a catch. The ghost
                                // is logged and announced, OnCaught runs, its ID leaves its tile's
                                // blockers and its GameObject is destroyed after 1.5 seconds. It
                                // also leaves the Ghosts list, and the level state is checked 3
                                // seconds later.
                                if (currentGhost.Profile.takeDamage(currentWeapon.DamageGhosts))
                                {
                                    ghostShouldBeDestroyed = false;

                                    GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") +
                                                              currentGhost.Profile.LocalizedGhostType +
                                                              GameManager.Localization.GetString("BattlelogDestroyed"),
                                        Color.green);
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("SCTSummoned"), Color.red, 1);
                                    GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed,
                                        SoundGroup.Effects);

                                    currentGhost.OnCaught();

                                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                                    Destroy(currentGhost.GameObject, 1.5f);
                                    GameManager.BattleManager.Ghosts.Remove(currentGhost);

                                    GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                                }

                                // Trap checks run only for a ghost still on the field.
                                if (ghostShouldBeDestroyed)
                                {
                                    currentGhost.Profile.checkTraps(false);
                                }

                                GameManager.FieldSelector.OnSelectNewField(GameManager.FieldSelector.selectedField);
                            }
                            else
                            {
                                // A decoration hit logs the furniture damage and starts the area
                                // damage coroutine around the target.
                                GameManager.BattleLog.Add(
                                    GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                    GameManager.Localization.GetString("BattlelogFurnitureHit3") + " " +
                                    currentWeapon.DamageFurniture +
                                    GameManager.Localization.GetString("BattlelogDamage"), Color.yellow);
                                damageSurrounding(target, currentWeapon);
                            }


                            // Only Pull, Push, Combination, Cooldown, Explosive, Fork and Stun can
                            // be in this list, since updateWeaponAbilities adds no others. The
                            // other named cases do nothing, and an enum value not named throws.
                            foreach (var ability in WeaponAbilities)
                            {
                                switch (ability.Ability)
                                {
                                    case SpecialAbility.Abilities.Pull:
                                        if (isGhost && ghostShouldBeDestroyed)
                                        {
                                            // Pull distance is the ability value plus one, while
                                            // Push below uses the value as it is: Value 1 gives a
                                            // pull distance of 2 and a push distance of 1.
                                            Pull(GUIHunter.Position.data.GridPosition, GameManager.FieldSelector.selectedField, ability.Value + 1,
                                                currentGhost);
                                        }
                                        break;
                                    case SpecialAbility.Abilities.Push:
                                        if (isGhost && ghostShouldBeDestroyed)
                                        {
                                            Push(GUIHunter.Position.data.GridPosition, GameManager.FieldSelector.selectedField, ability.Value,
                                                currentGhost);
                                        }
                                        break;

                                    case SpecialAbility.Abilities.Broad:
                                        break;

                                    case SpecialAbility.Abilities.BuiltInTrap:
                                        break;

                                    // Each hunter index is recorded at most once per ghost. A
                                    // second distinct hunter adds half the weapon damage again,
                                    // and a third or later one adds the full damage again; the
                                    // first adds nothing. Example with DamageGhosts 7: the second
                                    // hunter deals 7 plus 3 from integer halving, and the third 7
                                    // plus 7.
                                    case SpecialAbility.Abilities.Combination:
                                        if (isGhost && ghostShouldBeDestroyed &&
                                            !currentGhost.Profile.Combination.Contains(GUIHunter.Index))
                                        {
                                            currentGhost.Profile.Combination.Add(GUIHunter.Index);

                                            if (currentGhost.Profile.Combination.Count > 2)
                                            {
                                                GameManager.BattleLog.Add(
                                                    GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ')[
                                                        GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ').Count() -
                                                        1] + GameManager.Localization.GetString("BattlelogCombination2"),
                                                    Color.green);
                                                // Same removal sequence as after the first damage
                                                // call, with the combination achievement added when
                                                // this bonus catches the ghost.
                                                if (
                                                    currentGhost.Profile.takeDamage(currentWeapon.DamageGhosts))
                                                {
                                                    ghostShouldBeDestroyed = false;

                                                    GameManager.BattleLog.Add(
                                                        GameManager.Localization.GetString("BattlelogSummoned") +
                                                        currentGhost.Profile.LocalizedGhostType +
                                                        GameManager.Localization.GetString("BattlelogDestroyed"),
                                                        Color.green);
                                                    GameManager.ScrollingCombatText.HUDText(
                                                        GameManager.Localization.GetString("SCTSummoned"), Color.red, 1);
                                                    GameManager.SoundManager.Play2DSound(
                                                        GameManager.SoundManager.SummonedGhostDestroyed,
                                                        SoundGroup.Effects);

                                                    currentGhost.OnCaught();

                                                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(
                                                        i => i == currentGhost.ID);
                                                    Destroy(currentGhost.GameObject, 1.5f);
                                                    GameManager.BattleManager.Ghosts.Remove(currentGhost);

                                                    GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                                                    GameManager.AchievementController.AchievementCombination();
                                                }
                                            }
                                            else if (currentGhost.Profile.Combination.Count > 1)
                                            {
                                                GameManager.BattleLog.Add(
                                                    GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ')[
                                                        GameManager.BattleManager.CurrentHunter.Profile.Name.Split(' ').Count() -
                                                        1] +
                                                    GameManager.Localization.GetString("BattlelogCombination"),
                                                    Color.green);
                                                // Two recorded hunters trigger the half-damage
                                                // bonus. A ghost removed here gets the log and sound
                                                // but no scrolling text or achievement.
                                                if (
                                                    currentGhost.Profile.takeDamage(
                                                        currentWeapon.DamageGhosts/2))
                                                {
                                                    ghostShouldBeDestroyed = false;

                                                    GameManager.BattleLog.Add(
                                                        GameManager.Localization.GetString("BattlelogSummoned") +
                                                        currentGhost.Profile.LocalizedGhostType +
                                                        GameManager.Localization.GetString("BattlelogDestroyed"),
                                                        Color.green);
                                                    GameManager.SoundManager.Play2DSound(
                                                        GameManager.SoundManager.SummonedGhostDestroyed,
                                                        SoundGroup.Effects);

                                                    currentGhost.OnCaught();

                                                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(
                                                        i => i == currentGhost.ID);
                                                    Destroy(currentGhost.GameObject, 1.5f);
                                                    GameManager.BattleManager.Ghosts.Remove(currentGhost);

                                                    GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                                                }
                                            }
                                        }

                                        break;

                                    case SpecialAbility.Abilities.Cooldown:
                                        // Sets the weapon's cooldown to the ability value plus
                                        // one, so getMainWeapon skips the weapon until
                                        // reduceWeaponCooldown counts it back to zero; Value 1
                                        // blocks it for two decrements.
                                        currentWeapon.remainingCooldown = ability.Value + 1;
                                        GameManager.BattleLog.Add(
                                            GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                            GameManager.Localization.GetString("BattlelogCooldown") +
                                            (ability.Value + 1) +
                                            ".", Color.red);
                                        break;

                                    case SpecialAbility.Abilities.Explosive:
                                        // Explosive acts on every hit, ghost or decoration, and
                                        // ignores ghostShouldBeDestroyed. It deals full ghost
                                        // damage and half furniture damage around the selected
                                        // field.
                                        Explosive(GameManager.FieldSelector.selectedField, currentWeapon.DamageGhosts,
                                            currentWeapon.DamageFurniture / 2);
                                        break;

                                    case SpecialAbility.Abilities.Fork:
                                        if (isGhost && ghostShouldBeDestroyed)
                                        {
                                            Fork(GameManager.FieldSelector.selectedField, currentWeapon.DamageGhosts);
                                        }
                                        break;

                                    case SpecialAbility.Abilities.MinDistance:
                                        break;

                                    case SpecialAbility.Abilities.Pain:
                                        break;

                                    case SpecialAbility.Abilities.Shocker:
                                        break;

                                    case SpecialAbility.Abilities.Stun:
                                        if (isGhost && ghostShouldBeDestroyed)
                                        {
                                            // The ability value is passed unchanged as the stun
                                            // amount.
                                            Stun(GUIHunter.Position.data.GridPosition, GameManager.FieldSelector.selectedField, ability.Value,
                                                currentGhost);
                                        }
                                        break;

                                    case SpecialAbility.Abilities.Sucker:
                                        break;

                                    case SpecialAbility.Abilities.Thin:
                                        break;

                                    case SpecialAbility.Abilities.Throw:
                                        break;

                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                            }
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                        }

                        else
                        {
                            // Tutorial levels suppress the Miss text, but the log entry and the
                            // stray beam still happen.
                            if (!GameManager.BattleManager.tutorialLevel)
                            {
                                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("Miss"), Color.red, .5f);
                            }

                            if (isGhost)
                            {
                                GameManager.BattleLog.Add(
                                    GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                    GameManager.Localization.GetString("BattlelogMisses") +
                                    currentGhost.Profile.LocalizedGhostType + ".", Color.yellow);
                            }
                            else
                            {
                                GameManager.BattleLog.Add(
                                    GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                    GameManager.Localization.GetString("BattlelogFurnitureMiss") + ".", Color.yellow);
                            }

                            // A miss gives 11 chances in 101 of a miss shoutout, if no other
                            // shoutout ran within the last 3 seconds.
                            if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 10)
                            {
                                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                                Shoutout(GUIHunter.Profile.Gender, ShoutoutType.Schuss_verfehlt, true);
                            }


                            // For a stray shot, the last entry (the target) and the first (the
                            // shooter's tile) are dropped. Eight tiles around the target are
                            // added: four diagonal neighbours and four two steps away on an axis.
                            // For a target at (5,5) these are (6,6), (6,4), (4,6), (4,4), (3,5),
                            // (7,5), (5,7) and (5,3). After the shuffle the first entry is the
                            // stray tile, either one between shooter and target or one of these
                            // eight.
                            lineOfSightTiles.RemoveAt(lineOfSightTiles.Count - 1);
                            lineOfSightTiles.RemoveAt(0);
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X + 1, v2.data.GridPosition.Y + 1));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X + 1, v2.data.GridPosition.Y - 1));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X - 1, v2.data.GridPosition.Y + 1));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X - 1, v2.data.GridPosition.Y - 1));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X - 2, v2.data.GridPosition.Y));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X + 2, v2.data.GridPosition.Y));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X, v2.data.GridPosition.Y + 2));
                            lineOfSightTiles.Add(new Vector2i(v2.data.GridPosition.X, v2.data.GridPosition.Y - 2));

                            Collections.Shuffle(lineOfSightTiles);

                            Vector2i randomVector = lineOfSightTiles[0];

                            // A stray tile outside the grid or without a grid cell gets no beam
                            // and no damage, but the shot still counts as fired.
                            if (GameManager.Pathfinding.InBounds(randomVector) &&
                                GameManager.Pathfinding.Grid[randomVector.Y][randomVector.X] != null)
                            {
                                GameObject targetGameObject =
                                    GameManager.Pathfinding.Grid[randomVector.Y][randomVector.X].gameObject;
                                if (targetGameObject != null)
                                {
                                    // A stray beam into a wall or door plays the hit sound and
                                    // leaves a burn mark, and a destroyable decoration on that
                                    // tile takes area damage.
                                    drawWeaponBeam(GUIHunter.Position.data.GridPosition, randomVector);
                                    if (Room.FieldHasWall(targetGameObject) || Room.FieldHasDoor(targetGameObject))
                                    {
                                        GameManager.SoundManager.Play2DSound(GameManager.SoundManager.hitWall, SoundGroup.Effects);
                                        damageWall(targetGameObject, randomVector);
                                    }
                                    if (GameManager.BattleManager.DestroyableDecoration.ContainsKey(randomVector))
                                    {
                                        damageSurrounding(randomVector, currentWeapon);
                                    }
                                    // Only Cooldown and Explosive act on a miss; the explosion
                                    // here does half ghost damage and full furniture damage at the
                                    // stray tile.
                                    foreach (var ability in WeaponAbilities)
                                    {
                                        switch (ability.Ability)
                                        {
                                            case SpecialAbility.Abilities.Pull:
                                                break;
                                            case SpecialAbility.Abilities.Push:
                                                break;

                                            case SpecialAbility.Abilities.Broad:
                                                break;

                                            case SpecialAbility.Abilities.BuiltInTrap:
                                                break;

                                            case SpecialAbility.Abilities.Combination:
                                                break;

                                            case SpecialAbility.Abilities.Cooldown:
                                                currentWeapon.remainingCooldown = ability.Value + 1;
                                                GameManager.BattleLog.Add(GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count()-1] + GameManager.Localization.GetString("BattlelogCooldown") + (ability.Value + 1) + ".", Color.red);
                                                    break;

                                            case SpecialAbility.Abilities.Explosive:
                                                Explosive(randomVector, currentWeapon.DamageGhosts/2, currentWeapon.DamageFurniture);
                                                break;

                                            case SpecialAbility.Abilities.Fork:
                                                break;

                                            case SpecialAbility.Abilities.MinDistance:
                                                break;

                                            case SpecialAbility.Abilities.Pain:
                                                break;

                                            case SpecialAbility.Abilities.Shocker:
                                                break;

                                            case SpecialAbility.Abilities.Stun:
                                                break;

                                            case SpecialAbility.Abilities.Sucker:
                                                break;

                                            case SpecialAbility.Abilities.Thin:
                                                break;

                                            case SpecialAbility.Abilities.Throw:
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }
                                    }
                                }
                                else
                                {
                                    Debug.Log("error ! feld nicht gefunden!");
                                }
                            }
                        }
                        // After any fired shot there are 21 chances in 101 of a shooting shoutout,
                        // if no other shoutout ran within the last 3 seconds.
                        if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 20)
                        {
                            GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                            Shoutout(GUIHunter.Profile.Gender, ShoutoutType.Shooting, true);

                        }
                        // A fired shot, hit or miss, consumes an action point and drops the
                        // hunter's guard.
                        GUIHunter.Profile.ConsumeAP();
                        GameManager.RemoveState(GameManager.GameState.Waiting);
                        GUIHunter.Profile.guard = false;
                        return true;
                    }
                    else
                    {
                        // Too close: only a short white message is shown, and the method falls
                        // through to return false with nothing spent.
                        string distanceMessage = Strings.FormatEx("l:SCTMinRange", GameManager.DefaultResources);
                        GameManager.ScrollingCombatText.HUDText(distanceMessage, Color.white, 0.2f);
                    }
                }
                else
                {
                    //Error, no line of sight
                    GameManager.AudioSource.PlayOneShot(GameManager.SoundManager.PathNotFoundSound,
                        GameManager.SoundManager.SoundEffectVolume);
                    // Shown after the path-not-found sound when the selected field is out of
                    // sight; false is returned below.
                    string targetError = Strings.FormatEx("l:SCTOOS", GameManager.DefaultResources);
                    GameManager.ScrollingCombatText.HUDText(targetError, Color.white, 0.2f);
                }
            }
            // Every refusal ends here: no valid target on the tile, no line of sight, or too
            // close. Waiting is removed and no point is spent.
            GameManager.RemoveState(GameManager.GameState.Waiting);
            return false;
        }

        /// <summary>
        /// Runs the furniture area damage as a coroutine hosted on this component. It can continue
        /// over later frames and stops if this hunter's GameObject is destroyed or deactivated.
        /// </summary>
        public
        void damageSurrounding(Vector2i targetfield, Weapon currentWeapon)
        {
            StartCoroutine(GameManager.BattleManager.damageSurrounding(targetfield, currentWeapon.DamageFurniture));
        }

        /// <summary>
        /// Leaves at most one burn mark per grid position, and a position already in damagedWalls
        /// is ignored. The first match among a left wall, a top wall, a left door and a top door
        /// decides the mark, and a tile with none gets nothing. Left-side marks sit 11 units above
        /// the tile, and top-side marks sit 36 units above with a -W sprite suffix.
        /// </summary>
        public
        void damageWall(GameObject targetField, Vector2i targetFieldGridPosition)
        {
            if (GameManager.BattleManager.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(targetFieldGridPosition)))
            {
                return;
            }
            GameObject gameObject;
            Door door;
            if (Room.FieldHasWall(targetField, Direction.Left, out gameObject))
            {
                Vector3 newPos = targetField.transform.position;
                newPos.y += 11f;

                var burnPerimeter =
                    (GameObject)Instantiate(GameManager.PrefabManager.damagedInventory, newPos, Quaternion.identity);

                tk2dSprite burnP = burnPerimeter.GetComponent<tk2dSprite>();
                // With int arguments Random.Range(1, 5) returns 1 to 4, so one of four mark
                // sprites is picked.
                int randomSprite = UnityEngine.Random.Range(1, 5);

                burnP.SetSprite("Brandspur-" + randomSprite);

                // Registering the mark with its grid position is what the duplicate check at the
                // top of the method reads.
                TimedObject currentTimedObject =
                    new TimedObject(9999, burnPerimeter, targetFieldGridPosition);
                GameManager.BattleManager.damagedWalls.Add(currentTimedObject);
            }
            else if (Room.FieldHasWall(targetField, Direction.Top, out gameObject))
            {
                Vector3 newPos = targetField.transform.position;
                newPos.y += 36f;

                var burnPerimeter =
                    (GameObject)Instantiate(GameManager.PrefabManager.damagedInventory, newPos, Quaternion.identity);

                tk2dSprite burnP = burnPerimeter.GetComponent<tk2dSprite>();
                int randomSprite = UnityEngine.Random.Range(1, 5);

                burnP.SetSprite("Brandspur-" + randomSprite + "-W");

                TimedObject currentTimedObject =
                    new TimedObject(9999, burnPerimeter, targetFieldGridPosition);
                GameManager.BattleManager.damagedWalls.Add(currentTimedObject);
            }
            else if (Room.FieldHasDoor(targetField, Direction.Left, out door))
            {
                Vector3 newPos = targetField.transform.position;
                newPos.y += 11f;
                // Marks on doors are moved 0.03 down in z relative to the tile.
                newPos.z = newPos.z - .03f;

                var burnPerimeter =
                    (GameObject)Instantiate(GameManager.PrefabManager.damagedInventory, newPos, Quaternion.identity);

                tk2dSprite burnP = burnPerimeter.GetComponent<tk2dSprite>();
                int randomSprite = UnityEngine.Random.Range(1, 5);

                burnP.SetSprite("Brandspur-" + randomSprite);

                // A mark on an open door is created with its renderer off.
                if (door.Open)
                {
                    burnPerimeter.renderer.enabled = false;
                }

                TimedObject currentTimedObject =
                    new TimedObject(9999, burnPerimeter, targetFieldGridPosition);
                GameManager.BattleManager.damagedWalls.Add(currentTimedObject);
            }
            else if (Room.FieldHasDoor(targetField, Direction.Top, out door))
            {
                Vector3 newPos = targetField.transform.position;
                newPos.y += 36f;
                newPos.z = newPos.z - .03f;

                var burnPerimeter =
                    (GameObject)Instantiate(GameManager.PrefabManager.damagedInventory, newPos, Quaternion.identity);

                tk2dSprite burnP = burnPerimeter.GetComponent<tk2dSprite>();
                int randomSprite = UnityEngine.Random.Range(1, 5);

                burnP.SetSprite("Brandspur-" + randomSprite + "-W");

                if (door.Open)
                {
                    burnPerimeter.renderer.enabled = false;
                }

                TimedObject currentTimedObject =
                    new TimedObject(9999, burnPerimeter, targetFieldGridPosition);
                GameManager.BattleManager.damagedWalls.Add(currentTimedObject);
            }
        }

        /// <summary>
        /// Draws a beam from start to target along the filled sight line under the hunter's
        /// NightVision, and draws nothing without sight. An impact sprite goes on the last tile.
        /// With at least two tiles the hunter turns toward the second tile, replays the shooting
        /// animation and gets one segment per tile between the ends. Every sprite is parented under
        /// the Effects child, which StopWeaponBeams clears, and destroyed after 3 seconds.
        /// </summary>
        private
        void drawWeaponBeam(Vector2i start, Vector2i target)
        {
            List<Vector2i> lineOfSightTiles;
            int distance = 0;


            FilterEdges<EdgeData, VertexData> edgeFilter =
                new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
            if (GameManager.LineOfSight.HasLineOfSight(start, target, out distance, out lineOfSightTiles, edgeFilter, GUIHunter.Profile.NightVision))
            {
                GameManager.LineOfSight.FillGaps(ref lineOfSightTiles, edgeFilter);

                var beamStart = (GameObject)Instantiate(GameManager.PrefabManager.Beam, Vector3.zero, Quaternion.identity);
                beamStart.transform.parent = gameObject.transform.Find("Effects");
                var positionField = GameManager.Pathfinding.FieldToPosition(lineOfSightTiles[lineOfSightTiles.Count - 1], false);
                // The impact sprite sits 13 units above its tile; the segments below sit 21 units
                // above theirs.
                positionField.y += 13;
                beamStart.transform.position = positionField;
                var animation = "Beam_Target";
                beamStart.GetComponent<tk2dSpriteAnimator>().Stop();
                beamStart.GetComponent<tk2dSpriteAnimator>().Play(animation);

                Destroy(beamStart, 3f);

                // A one-tile list gets only the impact sprite, since the facing below needs an
                // entry at index 1.
                if (lineOfSightTiles.Count < 2)
                {
                    return;
                }
                AutoFacing(GUIHunter.Position.data.GridPosition, lineOfSightTiles[1]);

                CurrentAnimation = "Shoot";
                PlayDirectedAnimation();
                CurrentAnimation = "Idle_Gun";
                PlayDirectedAnimation(true);

                for (int i = 1; i < lineOfSightTiles.Count - 1; i++)
                {
                    Vector2i currentFieldInPath = lineOfSightTiles[i];

                    var beam = (GameObject)Instantiate(GameManager.PrefabManager.Beam, Vector3.zero, Quaternion.identity);
                    beam.transform.parent = gameObject.transform.Find("Effects");

                    positionField = GameManager.Pathfinding.FieldToPosition(currentFieldInPath, false);
                    positionField.y += 21;
                    beam.transform.position = positionField;

                    // Each segment picks its clip from the directions of its previous and next
                    // tile: straight runs give Beam_NS or Beam_WE and turns give a corner clip.
                    // For example, previous to the Left and next to the Top gives Beam_Ecke_WN.
                    // Any pair not listed logs a message and plays an empty clip name.
                    Vector2i previousField = lineOfSightTiles[i - 1];
                    Vector2i nextField = lineOfSightTiles[i + 1];

                    Direction directionHelper1;
                    Direction directionHelper2;
                    directionHelper1 = GameManager.BattleManager.Abilities.directionHelperForBiggerDistances(previousField,
                        currentFieldInPath);
                    directionHelper2 = GameManager.BattleManager.Abilities.directionHelperForBiggerDistances(nextField,
                        currentFieldInPath);

                    animation = "";

                    switch (directionHelper1)
                    {
                        case Direction.Bottom:
                            switch (directionHelper2)
                            {
                                case Direction.Left:
                                    animation = "Beam_Ecke_WS";
                                    break;

                                case Direction.Right:
                                    animation = "Beam_Ecke_SE";
                                    break;

                                case Direction.Top:
                                    animation = "Beam_NS";
                                    break;
                                default:
                                    Debug.Log("problemWeaponBeam");
                                    break;
                            }
                            break;

                        case Direction.Left:
                            switch (directionHelper2)
                            {
                                case Direction.Bottom:
                                    animation = "Beam_Ecke_WS";
                                    break;

                                case Direction.Right:
                                    animation = "Beam_WE";
                                    break;

                                case Direction.Top:
                                    animation = "Beam_Ecke_WN";
                                    break;
                                default:
                                    Debug.Log("problemWeaponBeam2");
                                    break;
                            }
                            break;

                        case Direction.Right:
                            switch (directionHelper2)
                            {
                                case Direction.Bottom:
                                    animation = "Beam_Ecke_SE";
                                    break;

                                case Direction.Left:
                                    animation = "Beam_WE";
                                    break;

                                case Direction.Top:
                                    animation = "Beam_Ecke_EN";
                                    break;
                                default:
                                    Debug.Log("problemWeaponBeam3");
                                    break;
                            }
                            break;

                        case Direction.Top:
                            switch (directionHelper2)
                            {
                                case Direction.Bottom:
                                    animation = "Beam_NS";
                                    break;

                                case Direction.Left:
                                    animation = "Beam_Ecke_WN";
                                    break;

                                case Direction.Right:
                                    animation = "Beam_Ecke_EN";
                                    break;
                                default:
                                    Debug.Log("problemWeaponBeam4");
                                    break;
                            }
                            break;
                        default:
                            Debug.Log("problemWeaponBeam5");
                            break;
                    }

                    beam.GetComponent<tk2dSpriteAnimator>().Stop();
                    beam.GetComponent<tk2dSpriteAnimator>().Play(animation);
                    Destroy(beam, 3);
                }
            }
        }

        /// <summary>
        /// Rebuilds WeaponAbilities and weaponMinDistance for the given weapon, clearing both first
        /// so nothing carries over from the weapon used before. MinDistance sets weaponMinDistance
        /// to its value plus one, and when it appears more than once the last one wins: Value 0
        /// gives 1 and Value 2 gives 3. An enum value not named here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public
        void updateWeaponAbilities(Weapon currentWeapon)
        {
            weaponMinDistance = 0;
            WeaponAbilities.Clear();
            foreach (SpecialAbility ability in currentWeapon.SpecialAbilities)
            {
                switch (ability.Ability)
                {
                    case SpecialAbility.Abilities.Pull:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Push:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Broad:
                        break;
                    case SpecialAbility.Abilities.BuiltInTrap:
                        break;
                    case SpecialAbility.Abilities.Combination:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Cooldown:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Explosive:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Fork:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.MinDistance:
                        weaponMinDistance = ability.Value + 1;
                        break;
                    case SpecialAbility.Abilities.Pain:
                        break;
                    case SpecialAbility.Abilities.Shocker:
                        break;
                    case SpecialAbility.Abilities.Stun:
                        WeaponAbilities.Add(ability);
                        break;
                    case SpecialAbility.Abilities.Sucker:
                        break;
                    case SpecialAbility.Abilities.Thin:
                        break;
                    case SpecialAbility.Abilities.Throw:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns the weapon in inventory slot 1 if it is a Weapon with no remaining cooldown, and
        /// otherwise the item in slot 2 under the same test. If neither passes, level 37 gets the
        /// first weapon with ID 8 from the item list, and an empty match throws. Every other level
        /// removes Waiting, logs and returns new Weapon(). A slot-1 weapon on cooldown with an
        /// empty slot 2 therefore also ends in this fallback.
        /// </summary>
        public
        Weapon getMainWeapon()
        {
            BasicItem currentWeapon = new Weapon();
            bool weaponFound = false;
            if (GUIHunter.Profile.Inventory.Contents.ContainsKey(1))
            {
                currentWeapon = (BasicItem)GUIHunter.Profile.Inventory.Contents[1];
                weaponFound = currentWeapon is Weapon;
                if (weaponFound)
                {
                    Weapon currentGuiWeapon = (Weapon)currentWeapon;
                    if (currentGuiWeapon.remainingCooldown > 0)
                    {
                        weaponFound = false;
                    }
                }
            }

            if (!weaponFound && GUIHunter.Profile.Inventory.Contents.ContainsKey(2))
            {
                currentWeapon = (BasicItem)GUIHunter.Profile.Inventory.Contents[2];
                weaponFound = currentWeapon is Weapon;
                if (weaponFound)
                {
                    Weapon currentGuiWeapon = (Weapon)currentWeapon;
                    if (currentGuiWeapon.remainingCooldown > 0)
                    {
                        weaponFound = false;
                    }
                }
            }
            if (!weaponFound)
            {
                if (GameManager.Level.LevelID == 37)
                {
                    var newWeapon = GameManager.Items.Weapons.Where(p => p.ID == 8).ToList()[0];
                    return newWeapon;
                }
                else
                {
                    GameManager.RemoveState(GameManager.GameState.Waiting);
                    Debug.Log("error! KEINE Waffe ausgerüstet! Diese Meldung sollte nicht kommen!");
                    return new Weapon();
                }
            }
            return currentWeapon as Weapon;
        }

        /// <summary>
        /// Turns the hunter by where the target lies relative to its tile, and the first match
        /// wins. X and Y both not smaller gives Top, X not larger with Y not smaller gives Left, X
        /// not smaller with Y not larger gives Right, and both smaller gives Bottom. Ties follow
        /// that order: the same tile gives Top, and a target straight toward lower Y gives Right.
        /// Example: from (5,5), target (3,5) fails Top and matches Left.
        /// </summary>
        public
        void AutoFacing(Vector2i currentHunterPosition, Vector2i currentField)
        {
            if ((currentField.X >= currentHunterPosition.X) && (currentField.Y >= currentHunterPosition.Y))
            {
                Facing = Direction.Top;
            }
            else if ((currentField.X <= currentHunterPosition.X) && (currentField.Y >= currentHunterPosition.Y))
            {
                Facing = Direction.Left;
            }
            else if ((currentField.X >= currentHunterPosition.X) && (currentField.Y <= currentHunterPosition.Y))
            {
                Facing = Direction.Right;
            }
            else if ((currentField.X <= currentHunterPosition.X) && (currentField.Y <= currentHunterPosition.Y))
            {
                Facing = Direction.Bottom;
            }
        }

        /// <summary>
        /// Removes Waiting only when the pull ability reports false; on true the game state is left
        /// as it is.
        /// </summary>
        public
        void Pull(Vector2i start, Vector2i target, int pullDistance, BasicGhost currentGhost)
        {
            bool pull = GameManager.BattleManager.Abilities.Pull(start, target, pullDistance, currentGhost);

            if (!pull)
            {
                GameManager.RemoveState(GameManager.GameState.Waiting);
            }
        }

        /// <summary>
        /// Stuns the ghost at target by stunAmount through BattleManager.Abilities; success is
        /// logged under the hunter's last name word, and failure removes Waiting.
        /// </summary>
        public
        void Stun(Vector2i start, Vector2i target, int stunAmount, BasicGhost currentGhost)
        {
            bool stun = GameManager.BattleManager.Abilities.Stun(target, stunAmount, currentGhost);
            if (!stun)
            {
                GameManager.RemoveState(GameManager.GameState.Waiting);
            }
            else
            {
                GameManager.BattleLog.Add(GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] + GameManager.Localization.GetString("BattlelogStun2"), Color.green);
            }
        }

        /// <summary>
        /// Removes Waiting only when the push ability reports false.
        /// </summary>
        public
        void Push(Vector2i start, Vector2i target, int pushDistance, BasicGhost currentGhost)
        {
            bool push = GameManager.BattleManager.Abilities.Push(start, target, pushDistance, currentGhost);

            if (!push)
            {
                GameManager.RemoveState(GameManager.GameState.Waiting);
            }
        }

        /// <summary>
        /// Passes the weapon damage and a fixed 2 to the fork ability; a false result removes
        /// Waiting.
        /// </summary>
        public
        void Fork(Vector2i target, int weaponDamage)
        {
            bool fork = GameManager.BattleManager.Abilities.Fork(target, weaponDamage, 2);

            if (!fork)
            {
                GameManager.RemoveState(GameManager.GameState.Waiting);
            }
        }

        /// <summary>
        /// Separate ghost and object damage go to the explosive ability, so callers choose the
        /// split; a false result removes Waiting.
        /// </summary>
        public
        void Explosive(Vector2i target, int weaponDamageGhosts, int weaponDamageObjects)
        {
            bool explosive = GameManager.BattleManager.Abilities.Explosive(target, weaponDamageGhosts,
                weaponDamageObjects);

            if (!explosive)
            {
                GameManager.RemoveState(GameManager.GameState.Waiting);
            }
        }

        /// <summary>
        /// Rolls a shot. Outside tutorials the chance is the average of the hunter's CurrentAim,
        /// the weapon's Precision and a range modifier looked up for distance minus one, while
        /// tutorial levels use 80. Ghost evade is then subtracted, and a roll of 1 to 100 hits when
        /// it is not above the chance. Example: aim 60, precision 70 and modifier 50 give 60, evade
        /// 15 leaves 45, so 45 rolls in 100 hit. A chance of 0 or less never hits, and 100 or more
        /// always does.
        /// </summary>
        private
        bool hitTest(int distance, Weapon currentWeapon, int ghostEvade)
        {
            int rangePrecision = GameManager.RangePrecision.GetHitChanceModifier(currentWeapon.Range, distance - 1);

            float endHitChance;

            if (GameManager.BattleManager.tutorialLevel)
            {
                endHitChance = 80;
            }
            else
            {
                endHitChance = (GUIHunter.Profile.CurrentAim + currentWeapon.Precision + rangePrecision) / 3;
            }

            endHitChance = endHitChance - ghostEvade;

            int randomValue = UnityEngine.Random.Range(1, 101);

            if (randomValue <= endHitChance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Destroys every child of the Effects child, which is where drawWeaponBeam parents its
        /// impact and segment sprites, so beams from earlier shots vanish.
        /// </summary>
        public
        void StopWeaponBeams()
        {
            GameObjectHelper.DestroyAllChildren(gameObject.transform.Find("Effects").gameObject,
                GameObjectHelper.DestroyMode.Normal);
        }

        /// <summary>
        /// Starts or finishes a panic. A living hunter already on the entrance field leaves the
        /// battle at once: its tile is unblocked, it is marked dead, shrunk over 2 seconds, and the
        /// level state is checked after 3. Anywhere else it walks toward the entrance as a Panic
        /// action, with walls and decoration blocking and range and AP checks skipped, while
        /// nodeFinishedJob opens doors on the way. A dead hunter only clears NPCActive, and action
        /// points always end at 0.
        /// </summary>
        public
        void Panic()
        {
            if (GUIHunter.Profile.Gender == Gender.Male)
            {
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.HunterPanic, SoundGroup.Voice);
            }
            else
            {
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.HunterPanicFemale, SoundGroup.Voice);
            }

            GameManager.BattleLog.Add(
                GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                GameManager.Localization.GetString("BattlelogPanic"), Color.red);

            GUIHunter.hunter.StopWeaponBeams();

            if (!GUIHunter.Profile.isDead)
            {
                if (GUIHunter.Position.data.GridPosition.Equals(GameManager.BattleManager.entranceField))
                {
                    GameManager.BattleLog.Add(
                        GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                        GameManager.Localization.GetString("BattlelogPanic2"), Color.red);

                    GameManager.RemoveState(GameManager.GameState.NPCActive);
                    GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);

                    GUIHunter.Profile.isDead = true;
                    GUIHunter.Profile.isPanicking = false;
                    // iTween calls ScaleUpdate by name on the hunter's GameObject with values from
                    // 1 down to 0.0001 over 2 seconds.
                    iTween.ValueTo(GUIHunter.Gameobject,
                        iTween.Hash("from", 1f, "to", 0.0001f, "time", 2f, "onupdate", "ScaleUpdate"));
                    GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                }
                else
                {
                    FilterEdges<EdgeData, VertexData> edgeFilter =
                        new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                    FilterVertex<VertexData> vertexFilter =
                        new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockDecoration);

                    // Must be set before MoveToField, whose panic trimming and this walk's door
                    // opening depend on it.
                    CurrentAction = BattleAction.Panic;

                    MoveToField(GUIHunter.Position.data.GridPosition, GameManager.BattleManager.entranceField, true, true, 0, false, 0,
                        edgeFilter, vertexFilter);
                    GUIHunter.Profile.CurrentAPs = 0;
                }
            }
            else
            {
                GameManager.RemoveState(GameManager.GameState.NPCActive);
            }
            GUIHunter.Profile.CurrentAPs = 0;
        }

        /// <summary>
        /// Finds a path and starts the walk. It returns false without moving when a vertex is
        /// missing, no path exists, or, unless ignoreRange, the path is too long. Vertices are
        /// looked up by names of the form X,Y, so (3,7) becomes "3,7". On success it sets movement
        /// points, books the start tile and tweens to Path[0], and from then on OnNodeFinished
        /// drives the walk.
        /// </summary>
        public
        bool MoveToField(Vector2i start, Vector2i target, bool ignoreRange = false, bool ignoreAP = false, int extraMovementPoints = 0, bool speedSet = false, float speed = 0
            , FilterEdges<EdgeData, VertexData> edgeFilter = null, FilterVertex<VertexData> vertexFilter = null)
        {
            //Ziel-Vertices suchen
            Vertex<VertexData> v1 =
                GameManager.Pathfinding.Graph.FindFirst(
                    string.Concat(start.X, ",", start.Y));
            Vertex<VertexData> v2 =
                GameManager.Pathfinding.Graph.FindFirst(
                    string.Concat(target.X, ",", target.Y));

            //Vertices prüfen
            if (v1 == null || v2 == null)
            {
                Debug.Log("fehler: move5");
                return false;
            }

            // laufdistanz alt
            int walkingDistance = GUIHunter.Profile.CurrentMPs;

            // Weg finden
            if (speedSet)
            {
                currentSpeed = speed;
            }
            else
            {
                currentSpeed = MovementSpeed;
            }

            try
            {
                // A* with the given filters, the Manhattan heuristic and the argument 10; a
                // missing route throws PathNotFoundException, which is caught below.
                Path = GameManager.Pathfinding.Graph.AStar(v1, v2, 10, edgeFilter, vertexFilter,
                    GameManager.Pathfinding.ManhattanHeuristic);
                // Steps are the vertex count minus one. Over capacity, more than one step plus
                // extraMovementPoints is refused, so three vertices with extra 0 fail. Otherwise
                // the move is refused when the steps exceed leftover points plus extra, when a
                // fresh move exceeds WalkingDistance plus extra, or, unless ignoreAP, when no
                // action point can be spent and no movement points remain. Example: 2 leftover
                // points and a 3-step path with extra 0 fail.
                if (!ignoreRange)
                {
                    // Path-Reichweite prüfen
                    if (checkIfInventoryWeightIsTooHigh() && (Path.Count() - 1) > (1 + extraMovementPoints))
                    {
                        Debug.Log("fehler: move7");
                        //kein vollkommen valider Weg
                        GameManager.AudioSource.PlayOneShot(GameManager.SoundManager.PathNotFoundSound,
                            GameManager.SoundManager.SoundEffectVolume);
                        GameManager.RemoveState(GameManager.GameState.Waiting);

                        GameManager.ScrollingCombatText.HUDTextTransformed(
                            string.Format("{0}", GameManager.Localization.GetString("TooMuchWeight")),
                            GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.white,
                            "hunter", 1f);
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                        return false;
                    }
                    else if ((walkingDistance > 0 && (Path.Count() - 1) > walkingDistance + extraMovementPoints) ||
                             (walkingDistance == 0 && (Path.Count() - 1) > GUIHunter.Profile.WalkingDistance + extraMovementPoints ||
                             (!ignoreAP && !GUIHunter.Profile.CanConsumeAP() && !GUIHunter.Profile.HasRemainingMPs())))
                    {
                        Debug.Log("fehler: move6");
                        //kein vollkommen valider Weg
                        GameManager.AudioSource.PlayOneShot(GameManager.SoundManager.PathNotFoundSound,
                            GameManager.SoundManager.SoundEffectVolume);
                        GameManager.RemoveState(GameManager.GameState.Waiting);
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                        return false;
                    }
                }
            }
            catch (PathNotFoundException ex)
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTPathNotFound"), Color.white, 0.5f);
                Debug.Log("fehler: move7");
                GameManager.AudioSource.PlayOneShot(GameManager.SoundManager.PathNotFoundSound,
                    GameManager.SoundManager.SoundEffectVolume);
                GameManager.RemoveState(GameManager.GameState.Waiting);
                return false;
            }

            _currentNodeIndex = 0;

            StopWeaponBeams();
            _isWalking = true;

            // wandern/verlaufen 
            if (walkingDistance <= 0)
            {
                // With no leftover points the move is fresh: points are refilled to
                // WalkingDistance plus one unless overweight, and an action point is spent; a
                // continued move adds one instead. The extra point pays for the start tile,
                // because OnNodeFinished subtracts one for Path[0] too. Example: WalkingDistance 4
                // gives 5, a four-vertex path runs four callbacks, and 1 point is left, the same
                // as 4 minus 3 steps.
                if (!checkIfInventoryWeightIsTooHigh())
                {
                    GUIHunter.Profile.CurrentMPs = GUIHunter.Profile.WalkingDistance + 1; //reset
                }
                GUIHunter.Profile.ConsumeAP();
            }
            else
            {
                GUIHunter.Profile.CurrentMPs++;
            }

            // A panic walk stops short of the tile it would end on if a hunter stands there.
            // Points drop by one to undo the start-tile extra, and the vertex at index points
            // minus one is that end tile. If it is occupied and not the entrance, the path is cut
            // from the end until it has at most points minus one vertices. Example: 3 points check
            // Path[2], and if occupied only Path[0] and Path[1] remain. Outside 1 to Path.Count
            // the (0,0) default stays, and a tile with X 0 is never checked.
            if (CurrentAction == BattleAction.Panic)
            {
                GUIHunter.Profile.CurrentMPs = GUIHunter.Profile.CurrentMPs - 1;
                Vector2i nextPosition = new Vector2i(0, 0);
                if (GUIHunter.Profile.CurrentMPs >= 1 && GUIHunter.Profile.CurrentMPs <= Path.Count())
                {
                    nextPosition.X = Path[GUIHunter.Profile.CurrentMPs - 1].data.GridPosition.X;
                    nextPosition.Y = Path[GUIHunter.Profile.CurrentMPs - 1].data.GridPosition.Y;
                }
                if (nextPosition.X != 0 &&
                    nextPosition != GameManager.BattleManager.entranceField &&
                    GameManager.BattleManager.Hunters.Any(
                        h => h.Position.data.GridPosition.X == nextPosition.X && h.Position.data.GridPosition.Y == nextPosition.Y))
                {
                    do
                    {
                        CutPathAtTheEnd();
                    } while (Path.Count > GUIHunter.Profile.CurrentMPs - 1);
                }
            }

            GameManager.BattleManager.HighlightActionRange(true, -1);

            // Removing and then adding leaves this hunter's index in its tile's set exactly once.
            GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
            GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);

            // An empty path cannot be walked: the sound plays, Waiting is removed and false is
            // returned.
            if (Path.Count == 0)
            {
                GameManager.AudioSource.PlayOneShot(GameManager.SoundManager.PathNotFoundSound,
                    GameManager.SoundManager.SoundEffectVolume);
                GameManager.RemoveState(GameManager.GameState.Waiting);
                Debug.Log("PATH ERROR!!");
                return false;
            }


            // iTween calls OnNodeFinished by name on this GameObject when the tween ends, so
            // renaming the callback methods breaks the walk. This first tween targets the start
            // tile itself, and its callback is the one that books the start tile.
            Vector3 targetPosition = GameManager.Pathfinding.FieldToPosition(Path[0].data.GridPosition, false);
            iTween.MoveTo(gameObject,
                iTween.Hash("position", targetPosition, "time", currentSpeed, "oncomplete", "OnNodeFinished",
                    "easetype",
                    iTween.EaseType.linear));
            return true;
        }


        /// <summary>
        /// Returns true when the vertex holds any hunter other than this one, any entity or any
        /// decoration; this hunter's own index alone does not count.
        /// </summary>
        private
        bool VertexFilter(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByHunter.Any(i => i != GUIHunter.Index))
            {
                return true;
            }
            if (vertex.data.BlockedByEntity.Count > 0)
            {
                return true;
            }
            if (vertex.data.BlockedByDecoration.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only clears the NPCActive and Waiting states; path, action, animation and walking flag
        /// are left as they are.
        /// </summary>
        public
        void OnPushFinished()
        {
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            GameManager.RemoveState(GameManager.GameState.Waiting);
        }

        /// <summary>
        /// iTween end callback of a slide started by Slip. Position already points at the slide's
        /// end, so only the hunting bar, AP cursor, selection, action, path, idle animation,
        /// walking flag, game states and range highlight are reset. Movement points are not
        /// touched, and a deferred action is dropped.
        /// </summary>
        private
        void OnPathFinishedSlip()
        {
            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
            GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
            GameManager.BattleManager.UpdateAPCursor(true);
            GUIHunter.OnAPChanged(GUIHunter.Profile.CurrentAPs);

            GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);

            CurrentAction = BattleAction.Nothing;
            Path.Clear();

            SetCorrectIdleAnimation(BattleStance.Idle, true, false);
            PlayDirectedAnimation();

            _isWalking = false;
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            GameManager.RemoveState(GameManager.GameState.Waiting);
            GameManager.BattleManager.HighlightActionRange(false, -1);
        }

        /// <summary>
        /// Ends a walk. movementComplete false means the walk was interrupted and costs one more
        /// movement point. The hunter is booked onto Path at _currentNodeIndex, so callers must
        /// leave the index on the tile it stands on. Die and Panic finish in their own way and
        /// return; the other actions run at ActionTargetField, and then action, path, animation,
        /// walking flag, game states and highlight are reset.
        /// </summary>
        private
        void OnPathFinished(bool movementComplete)
        {
            Debug.Log("hunter pathfinished "+movementComplete);
            GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
            GUIHunter.Position = Path[_currentNodeIndex];
            GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);

            // An interrupted walk keeps only a Panic action and makes everything else Nothing, so
            // no deferred action runs; the hunting bar is reset only outside the NPC turn.
            if (!movementComplete)
            {
                GUIHunter.Profile.CurrentMPs = GUIHunter.Profile.CurrentMPs - 1;
                if (CurrentAction != BattleAction.Panic)
                {
                    CurrentAction = BattleAction.Nothing;
                }
                if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                }
                GUIHunter.OnAPChanged(GUIHunter.Profile.CurrentAPs);
            }
            else
            {
                GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);

                GUIHunter.OnAPChanged(GUIHunter.Profile.CurrentAPs);
            }

            switch (CurrentAction)
            {
                    // Dying at the end of a walk: the BattlelogInsane text is logged, states are
                    // cleared, the tile is unblocked and the marker hidden. The hunter shrinks
                    // over 2 seconds, the next hunter is selected, and the level state is checked
                    // after 2 seconds.
                    case BattleAction.Die:
                        GameManager.BattleLog.Add(GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] + GameManager.Localization.GetString("BattlelogInsane"), Color.red);
                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                        GameManager.RemoveState(GameManager.GameState.Waiting);

                        GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                        GUIHunter.Profile.isDead = true;
                        GUIHunter.hunter.MarkerSprite.SetActive(false);
                        GUIHunter.Profile.isPanicking = false;
                        iTween.ValueTo(GUIHunter.Gameobject,
                            iTween.Hash("from", 1f, "to", 0.0001f, "time", 2f, "onupdate", "ScaleUpdate"));
                        GameManager.BattleManager.SelectNextAvailableHunter();
                        GameManager.BattleManager.CheckLevelStateInSomeSeconds(2);
                        _isWalking = false;

                        SetCorrectIdleAnimation(BattleStance.Idle, true, false);
                        PlayDirectedAnimation();
                        CurrentAction = BattleAction.Nothing;
                        return;

                    // A passed MoralTest against the last damage taken ends the panic and puts the
                    // hunter back to idle. After a failed test CurrentAction stays Panic, and on
                    // the entrance field the hunter is also removed as dead, with the same shrink
                    // and a level check after 3 seconds. Path is not cleared on this return.
                    case BattleAction.Panic:
                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                        GameManager.RemoveState(GameManager.GameState.Waiting);
                        _isWalking = false;
                        
                        if (GUIHunter.Profile.MoralTest(GUIHunter.Profile.lastDamageTaken))
                        {
                            GameManager.BattleLog.Add(
                                            GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count() - 1] +
                                            GameManager.Localization.GetString("BattlelogPanic3"),
                                            Color.green);

                            CurrentAction = BattleAction.Nothing;

                            GUIHunter.Profile.isPanicking = false;
                            SetCorrectIdleAnimation(BattleStance.Idle, true, false);
                            PlayDirectedAnimation();
                        }
                        else
                        {
                            if (GUIHunter.Position.data.GridPosition.Equals(GameManager.BattleManager.entranceField))
                            {
                                GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                                GUIHunter.Profile.isDead = true;
                                SetCorrectIdleAnimation(BattleStance.Idle, true, true);
                                PlayDirectedAnimation();
                                iTween.ValueTo(GUIHunter.Gameobject,
                                    iTween.Hash("from", 1f, "to", 0.0001f, "time", 2f, "onupdate", "ScaleUpdate"));
                                GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                            }
                            SetCorrectIdleAnimation(BattleStance.Idle, true, true);
                            PlayDirectedAnimation();
                        }
                        return;

                    case BattleAction.Nothing:
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        break;

                    // Each deferred action is wrapped in SelectHunter calls before and after it
                    // runs.
                    case BattleAction.UseDoor:
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        GameManager.BattleManager.UseDoor(ActionTargetField, true, false, false);
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        break;

                    // Toggles the light of the room holding ActionTargetField and throws if no
                    // room contains it; PlayLightSound gets true when the room has just gone dark.
                    case BattleAction.UseLight:
                        RoomEntity currentRoom;
                        if (!GameManager.Level.GetRoom(ActionTargetField, out currentRoom))
                            throw new Exception("Raum nicht gefunden (lichtschalter!)");
                        currentRoom.Data.IsLit = !currentRoom.Data.IsLit;
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        GameManager.BattleManager.PlayLightSound(!currentRoom.Data.IsLit);
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        break;

                    case BattleAction.PlaceTrap:
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        GameManager.BattleManager.Trap(ActionTargetField, "place", true);
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        break;
                    case BattleAction.PickupTrap:
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        GameManager.BattleManager.Trap(ActionTargetField, "pickup", true);
                        GameManager.BattleManager.SelectHunter(GUIHunter.Index, false, false, false);
                        break;

                default:
                        throw new ArgumentOutOfRangeException();
                }

            // Of the cases above, only the trap actions pass this test, so only they turn the
            // hunter toward ActionTargetField.
            if(CurrentAction != BattleAction.Nothing && CurrentAction != BattleAction.UseDoor && CurrentAction != BattleAction.UseLight)
            {
                AutoFacing(GUIHunter.Position.data.GridPosition, ActionTargetField);
            }



            CurrentAction = BattleAction.Nothing; //default
            Path.Clear();
            SetCorrectIdleAnimation(BattleStance.Idle, true, false);
                PlayDirectedAnimation();
            _isWalking = false;

            
            
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            GameManager.RemoveState(GameManager.GameState.Waiting);
            GameManager.BattleManager.HighlightActionRange(false, -1);
        }

        /// <summary>
        /// iTween callback after each tile. It first undoes per-step effects such as the deferred z
        /// and moved door frames, ends the walk for a pending sighting, and books the tile just
        /// reached while spending a movement point. It then handles puddles, electrified ground,
        /// the path end, a blocked next tile, adjacent doors, sightings and room-change depth, and
        /// finally tweens to the next vertex with itself as the callback.
        /// </summary>
        private
        void OnNodeFinished()
        {
            // Random.Range(0, 1000) returns 0 to 999, so <= 1 gives 2 chances in 1000 per tile.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 1000) <= 1)
            {
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                Shoutout(GUIHunter.Profile.Gender, ShoutoutType.Random, true);
            }

            // Completes a door-to-room step whose tween kept the old z.
            if (setTargetZNextNode)
            {
                gameObject.transform.position = targetZNextNode;
                setTargetZNextNode = false;
            }

            // Puts back the door frames shifted for the step that just ended.
            if (frameH1 != null)
            {
                frameH1.transform.position = frameH1OldPosition;
                frameV1.transform.position = frameV1OldPosition;
                frameV1 = null;
                frameH1 = null;
            }
            if (frameH2 != null)
            {
                frameH2.transform.position = frameH2OldPosition;
                frameV2.transform.position = frameV2OldPosition;
                frameV2 = null;
                frameH2 = null;
            }

            // The step that revealed a ghost has finished, and Position and _currentNodeIndex
            // already point at that tile, so the walk ends there as interrupted.
            if (stopNextStep)
            {
                stopNextStep = false;
                OnPathFinished(false);
                return;
            }
            // With no GUIHunter, or a path already used up, the callback chain ends here with no
            // further effects.
            if (GUIHunter == null || Path.Count <= _currentNodeIndex)
            {
                return;
            }

            GameManager.FieldSelector.ToggleHiddenWalls(false);
            GameManager.FieldSelector.Reset();
            GameManager.FieldSelector.DetectHiddenWalls(Path[_currentNodeIndex].data.GridPosition);


            GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
            GUIHunter.Position = Path[_currentNodeIndex];
            GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);
            // Every callback spends one movement point, including the first one for the start
            // tile; MoveToField adds a point in advance for that.
            GUIHunter.Profile.CurrentMPs = GUIHunter.Profile.CurrentMPs - 1;

           

            _currentNodeIndex++;


            // After the increment, index 1 means this was the start-tile callback, which earns no
            // experience and skips hazards, and Panic and Die moves skip them as well. The
            // Strength bonus depends on carried weight: 30 of a capacity of 40 is 75% and gets the
            // full-weight bonus, and 20 of 40 is 50% and gets the high-weight bonus.
            if (_currentNodeIndex != 1 && CurrentAction != BattleAction.Panic && CurrentAction != BattleAction.Die)
            {

                GUIHunter.Profile.GainEP(HunterProfile.ProfileValue.Strength, GameManager.BattleManager.GainEP_Strength_MovedNode);
                GUIHunter.Profile.GainEP(HunterProfile.ProfileValue.Constitution, GameManager.BattleManager.GainEP_Constitution_MovedNode);

                float inventoryWeight = GUIHunter.Profile.Inventory.Weight;
                float weightPercent = inventoryWeight / GUIHunter.Profile.WeightCapacity * 100;

                if (weightPercent >= 75)
                {
                    GUIHunter.Profile.GainEP(HunterProfile.ProfileValue.Strength, GameManager.BattleManager.GainEP_Strength_MovedNodeFullWeight);
                }
                else if (weightPercent >= 50)
                {
                    GUIHunter.Profile.GainEP(HunterProfile.ProfileValue.Strength, GameManager.BattleManager.GainEP_Strength_MovedNodeHighWeight);
                }


                // A puddle on the tile just reached moves the index back onto that tile and hands
                // over to Slip, which replaces the path.
                if (
                    GameManager.BattleManager.Puddle.Any(currentPuddle => currentPuddle.FieldPosition.X == GUIHunter.Position.data.GridPosition.X &&
                                                                          currentPuddle.FieldPosition.Y == GUIHunter.Position.data.GridPosition.Y))
                {
                    _currentNodeIndex = _currentNodeIndex - 1;
                    Slip();
                    return;
                }

                // Electrified ground likewise leaves the index on the tile just reached and hands
                // over to Rails.
                SpecialGround specialGround = GameManager.Pathfinding.Grid[GUIHunter.Position.data.GridPosition.Y][GUIHunter.Position.data.GridPosition.X].GetComponent<SpecialGround>();

                if (specialGround != null && specialGround.Ground == SpecialGround.GroundType.electrified)
                {
                    _currentNodeIndex = _currentNodeIndex - 1;
                    Rails();
                    return;
                }
            }

            // Past the last vertex the index is moved back onto it and the walk ends as complete.
            if (_currentNodeIndex >= Path.Count)
            {
                _currentNodeIndex = _currentNodeIndex - 1;
                OnPathFinished(true);
                return;
            }



            // From here on this is the vertex the hunter is about to step onto.
            Vertex<VertexData> tempPosition = Path[_currentNodeIndex];

            //Abbruch, falls auf nächstem FIELD ein geist oder hunter steht
            if (CurrentAction != BattleAction.Panic && CurrentAction != BattleAction.Die && !GUIHunter.Profile.isPanicking && !GUIHunter.Profile.isDead)
            {
                // A normal walk stops before a tile holding any ghost or a living hunter and stays
                // on the current tile; panicking or dying hunters walk on.
                if (GameManager.BattleManager.Ghosts.Any(ghost => ghost.FieldPosition.GridPosition.Equals(tempPosition.data.GridPosition)) ||
                    GameManager.BattleManager.Hunters.Any(hunter => hunter.Position.data.GridPosition.Equals(tempPosition.data.GridPosition) && !hunter.Profile.isDead))
                {
                    Debug.Log("Auf nächster position steht ein geist oder hunter, ABBRUCH der bewegung!");
                    _currentNodeIndex = _currentNodeIndex - 1;
                    OnPathFinished(false);
                    return;
                }
            }

            // Panicking or dying hunters open the door on the next tile before stepping onto it.
            nodeFinishedJob(tempPosition.data.GridPosition);

            Vector3 targetPosition = GameManager.Pathfinding.FieldToPosition(Path[_currentNodeIndex].data.GridPosition,
                false);


            //TUEREN NEBENEINANDER
            if (GameManager.Pathfinding.Grid[GUIHunter.Position.data.GridPosition.Y][GUIHunter.Position.data.GridPosition.X].
                GetComponent<Door>() != null &&
                GameManager.Pathfinding.Grid[GUIHunter.Position.data.GridPosition.Y][GUIHunter.Position.data.GridPosition.X].
                    GetComponent<Door>().Open == false
                &&
                GameManager.Pathfinding.Grid[Path[_currentNodeIndex].data.GridPosition.Y][Path[_currentNodeIndex].data.GridPosition.X].
                    GetComponent<Door>() !=
                null)
            {
                // Reached when the current tile has a closed door and the next tile has a door.
                // The next door is opened along with its attached doors, and the hunter is booked
                // onto the next tile. If a sighting from there stops the walk, the index goes back
                // and one point is refunded, and OnPathFinished then rebooks the current tile and
                // charges its interrupt point, so the stop costs nothing net.
                GameManager.Pathfinding.Grid[Path[_currentNodeIndex].data.GridPosition.Y][Path[_currentNodeIndex].data.GridPosition.X].GetComponent<Door
                    >()
                    .Open = true;

                GameManager.BattleManager.SetAttachedDoors(
                    new Vector2i(Path[_currentNodeIndex].data.GridPosition.X, Path[_currentNodeIndex].data.GridPosition.Y), 1);

                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.OpenDoor, SoundGroup.Effects);

                GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                GUIHunter.Position = tempPosition;
                GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);
                SetCorrectIdleAnimation(BattleStance.Walking, true, false);
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.footsteps, SoundGroup.Effects);
                if (Sightings(tempPosition.data.GridPosition))
                {
                    Debug.Log("geist hinter tuer, stehen bleiben");
                    _currentNodeIndex = _currentNodeIndex - 1;
                    GUIHunter.Profile.CurrentMPs = GUIHunter.Profile.CurrentMPs + 1;

                    OnPathFinished(false);
                    return;
                }
            }

            //GHOST NEBENEINANDER
            bool sighted = Sightings(tempPosition.data.GridPosition);

            // sighted was computed just above from the next tile and is true only for a ghost not
            // seen before; it decides below whether this step is the last one.
            _isWalking = true;

            // Faces the next vertex as seen from the tile the hunter's transform is on now.
            AdaptOrientation();

            //türen und raumwechsel
            if (_currentNodeIndex > 0)
            {
                // Both tiles must lie in a room, or an exception is thrown. A step between two
                // different rooms shifts the z of the door frames on both tiles relative to the
                // target z.
                RoomEntity room1;
                if (!GameManager.Level.GetRoom(Path[_currentNodeIndex - 1].data.GridPosition, out room1))
                    throw new Exception("Raum nicht gefunden ZRaumwechsel");
                RoomEntity room2;
                if (!GameManager.Level.GetRoom(Path[_currentNodeIndex].data.GridPosition, out room2))
                    throw new Exception("Raum nicht gefunden ZRaumwechsel");

                if (!room1.Equals(room2))
                {
                    //DoorFrame z setzen

                    GameObject previousNodeGameObject =
                        GameManager.Pathfinding.Grid[Path[_currentNodeIndex - 1].data.GridPosition.Y][
                            Path[_currentNodeIndex - 1].data.GridPosition.X].gameObject;
                    GameObject currentNodeGameObject =
                        GameManager.Pathfinding.Grid[Path[_currentNodeIndex].data.GridPosition.Y][
                            Path[_currentNodeIndex].data.GridPosition.X].gameObject;

                    // Steps along +1/-1 or -1/-1 (Right or Bottom in AdaptOrientation) take the
                    // target z at once: the hunter's z is set now, and the frames go to +0.02 and
                    // -0.01 for the previous tile's H and V and +0.01 and -0.02 for the next
                    // tile's. Steps along +1/+1 or -1/+1 (Top or Left) keep the current z during
                    // the tween and apply the target z at the next callback. Their offsets are
                    // swapped between the tiles and measured from the hunter's current z.
                    if (
                       !Path[_currentNodeIndex].data.GridPosition.Equals(Path[_currentNodeIndex - 1].data.GridPosition + new Vector2i(1,1)) &&
                       !Path[_currentNodeIndex].data.GridPosition.Equals(Path[_currentNodeIndex - 1].data.GridPosition + new Vector2i(-1, 1))
                     )
                    {
                        //gerade heraustreten aus door

                        var tempVector = new Vector3(gameObject.transform.position.x,
                            gameObject.transform.position.y, targetPosition.z);
                        gameObject.transform.position = tempVector;

                        // Children are matched by the exact names DoorFrameH and DoorFrameV, and
                        // their old positions are saved so OnNodeFinished can put them back.
                        for (int i = 0; i < previousNodeGameObject.transform.childCount; i++)
                        {
                            if (previousNodeGameObject.transform.GetChild(i).name == "DoorFrameH")
                            {
                                var doorframeH1 = previousNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeH1Position =
                                    new Vector3(
                                        doorframeH1.transform.position.x,
                                        doorframeH1.transform.position.y,
                                        targetPosition.z + 0.02f);

                                frameH1 = doorframeH1;
                                frameH1OldPosition = new Vector3(
                                        doorframeH1.transform.position.x,
                                        doorframeH1.transform.position.y,
                                        doorframeH1.transform.position.z);

                                doorframeH1.transform.position = doorframeH1Position;
                            }
                            else if (previousNodeGameObject.transform.GetChild(i).name == "DoorFrameV")
                            {
                                var doorframeV1 = previousNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeV1Position =
                                    new Vector3(
                                        doorframeV1.transform.position.x,
                                        doorframeV1.transform.position.y,
                                        targetPosition.z - 0.01f);

                                frameV1 = doorframeV1;
                                frameV1OldPosition = new Vector3(
                                        doorframeV1.transform.position.x,
                                        doorframeV1.transform.position.y,
                                        doorframeV1.transform.position.z);

                                doorframeV1.transform.position = doorframeV1Position;
                            }
                        }

                        for (int i = 0; i < currentNodeGameObject.transform.childCount; i++)
                        {
                            if (currentNodeGameObject.transform.GetChild(i).name == "DoorFrameH")
                            {
                                var doorframeH2 = currentNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeH2Position =
                                    new Vector3(
                                        doorframeH2.transform.position.x,
                                        doorframeH2.transform.position.y,
                                        targetPosition.z + 0.01f);


                                frameH2 = doorframeH2;
                                frameH2OldPosition = new Vector3(
                                        doorframeH2.transform.position.x,
                                        doorframeH2.transform.position.y,
                                        doorframeH2.transform.position.z);

                                doorframeH2.transform.position = doorframeH2Position;
                            }
                            else if (currentNodeGameObject.transform.GetChild(i).name == "DoorFrameV")
                            {
                                var doorframeV2 = currentNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeV2Position =
                                    new Vector3(
                                        doorframeV2.transform.position.x,
                                        doorframeV2.transform.position.y,
                                        targetPosition.z - 0.02f);


                                frameV2 = doorframeV2;
                                frameV2OldPosition = new Vector3(
                                        doorframeV2.transform.position.x,
                                        doorframeV2.transform.position.y,
                                        doorframeV2.transform.position.z);

                                doorframeV2.transform.position = doorframeV2Position;
                            }
                        }
                    }
                    else
                    {
                        // von der tuer in den raum
                        targetZNextNode = targetPosition;

                        targetPosition.z = gameObject.transform.position.z;
                        setTargetZNextNode = true;

                        for (int i = 0; i < previousNodeGameObject.transform.childCount; i++)
                        {
                            if (previousNodeGameObject.transform.GetChild(i).name == "DoorFrameH")
                            {
                                var doorframeH1 = previousNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeH1Position =
                                    new Vector3(
                                        doorframeH1.transform.position.x,
                                        doorframeH1.transform.position.y,
                                        targetPosition.z + 0.01f);

                                frameH1 = doorframeH1;
                                frameH1OldPosition = new Vector3(
                                        doorframeH1.transform.position.x,
                                        doorframeH1.transform.position.y,
                                        doorframeH1.transform.position.z);

                                doorframeH1.transform.position = doorframeH1Position;
                            }
                            else if (previousNodeGameObject.transform.GetChild(i).name == "DoorFrameV")
                            {
                                var doorframeV1 = previousNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeV1Position =
                                    new Vector3(
                                        doorframeV1.transform.position.x,
                                        doorframeV1.transform.position.y,
                                        targetPosition.z - 0.02f);

                                frameV1 = doorframeV1;
                                frameV1OldPosition = new Vector3(
                                        doorframeV1.transform.position.x,
                                        doorframeV1.transform.position.y,
                                        doorframeV1.transform.position.z);

                                doorframeV1.transform.position = doorframeV1Position;
                            }
                        }

                        for (int i = 0; i < currentNodeGameObject.transform.childCount; i++)
                        {
                            if (currentNodeGameObject.transform.GetChild(i).name == "DoorFrameH")
                            {
                                var doorframeH2 = currentNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeH2Position =
                                    new Vector3(
                                        doorframeH2.transform.position.x,
                                        doorframeH2.transform.position.y,
                                        targetPosition.z + 0.02f);

                                frameH2 = doorframeH2;
                                frameH2OldPosition = new Vector3(
                                        doorframeH2.transform.position.x,
                                        doorframeH2.transform.position.y,
                                        doorframeH2.transform.position.z);

                                doorframeH2.transform.position = doorframeH2Position;
                            }
                            else if (currentNodeGameObject.transform.GetChild(i).name == "DoorFrameV")
                            {
                                var doorframeV2 = currentNodeGameObject.transform.GetChild(i).gameObject;

                                Vector3 doorframeV2Position =
                                    new Vector3(
                                        doorframeV2.transform.position.x,
                                        doorframeV2.transform.position.y,
                                        targetPosition.z - 0.01f);

                                frameV2 = doorframeV2;
                                frameV2OldPosition = new Vector3(
                                        doorframeV2.transform.position.x,
                                        doorframeV2.transform.position.y,
                                        doorframeV2.transform.position.z);

                                doorframeV2.transform.position = doorframeV2Position;
                            }
                        }
                    }

                }
            }



            // A newly sighted ghost lets this one step run and then ends the walk through
            // stopNextStep; Panic moves ignore sightings.
            if (sighted && CurrentAction != BattleAction.Panic)
            {
                GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                GUIHunter.Position = tempPosition;
                GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);
                SetCorrectIdleAnimation(BattleStance.Walking, true, false);
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.footsteps, SoundGroup.Effects);
                stopNextStep = true;
                iTween.MoveTo(gameObject,
                iTween.Hash("position", targetPosition, "time", currentSpeed, "oncomplete", "OnNodeFinished",
                    "easetype",
                    iTween.EaseType.linear));
            }
            else
            {
                // A panicking hunter with no points left does not take the step; the walk ends as
                // interrupted below, with the index moved back.
                if (!((CurrentAction == BattleAction.Panic) && (GUIHunter.Profile.CurrentMPs <= 0)))
                {
                    GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                    GUIHunter.Position = Path[_currentNodeIndex];
                    GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);

                    GameManager.SoundManager.Play2DSound(GameManager.SoundManager.footsteps, SoundGroup.Effects);

                    iTween.MoveTo(gameObject,
                        iTween.Hash("position", targetPosition, "time", currentSpeed, "oncomplete", "OnNodeFinished",
                            "easetype",
                            iTween.EaseType.linear));
                }

                // Panicking hunters use the plain Walk clip, and everyone else gets Walk or
                // Walk_Gun from SetCorrectIdleAnimation.
                if (CurrentAction == BattleAction.Panic)
                {
                    GUIHunter.hunter.CurrentAnimation = "Walk";
                    GUIHunter.hunter.PlayDirectedAnimation();
                }
                else
                {
                    SetCorrectIdleAnimation(BattleStance.Walking, true, false);
                }

                if ((CurrentAction == BattleAction.Panic) && (GUIHunter.Profile.CurrentMPs <= 0))
                {
                    _currentNodeIndex--;
                    OnPathFinished(false);
                }
            }
        }

        /// <summary>
        /// Effect of stepping onto electrified ground. Leftover movement points drop to 0, and with
        /// none left an action point is spent instead. With no action point either, Abilities.Stun
        /// is called with the hunter's tile, amount 1 and BattleManager.CurrentGhost. The hunter
        /// then takes 5 damage and the walk ends as interrupted.
        /// </summary>
        public
        void Rails()
        {
            GameManager.BattleLog.Add(GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count()-1] + GameManager.Localization.GetString("BattlelogElectrified"), Color.red);

            string stunned = Strings.FormatEx("l:SCTStunned", GameManager.DefaultResources);
            if (GUIHunter.Profile.CurrentMPs > 0)
            {
                GUIHunter.Profile.CurrentMPs = 0;
                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", stunned),
                    GUIHunter.Gameobject.transform.position, Color.yellow, "hunter", 1f);
            }
            else
            {
                bool consumedAP = GUIHunter.Profile.CanConsumeAP();
                if (consumedAP)
                {
                    GUIHunter.Profile.ConsumeAP();
                    GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", stunned),
                     GUIHunter.Gameobject.transform.position, Color.yellow, "hunter", 1f);
                }
                else
                {
                    GameManager.BattleManager.Abilities.Stun(GUIHunter.Position.data.GridPosition, 1,
                        GameManager.BattleManager.CurrentGhost);
                }
            }
            GUIHunter.Profile.TakeDamage(5, GUIHunter, false);
            OnPathFinished(false);
        }

        /// <summary>
        /// Slides the hunter on from a puddle in the direction it stepped onto it, across
        /// consecutive puddles and onto the first tile after them if that is reachable. The
        /// direction runs from the previous path vertex to the puddle, with the same step offsets
        /// as AdaptOrientation. Each tile counts only if A* with every blocking filter reaches it
        /// from the last one, and each adds half of currentSpeed to the slide time. With no
        /// movement the walk ends as interrupted.
        /// </summary>
        public
        void Slip()
        {
            // The index is at least 1 here, because OnNodeFinished only checks puddles after the
            // start-tile callback, so a previous vertex exists.
            var previousField = Path[_currentNodeIndex - 1].data.GridPosition;

            var previousTargetPosition = GUIHunter.Position.data.GridPosition;
            float slipTime = 0;

            Abilities.DirectionAbility helper =
                    GameManager.BattleManager.Abilities.directionHelper(previousField, GUIHunter.Position.data.GridPosition);
            // Example: stepping Top onto a puddle at (4,4), with another at (5,5) and dry floor at
            // (6,6). (5,5) is reached and is still a puddle, so the loop goes on; (6,6) is reached
            // and ends it. With currentSpeed 0.5 the slide lasts 0.5 seconds.
            do
            {
                Vector2i positionInPath = new Vector2i(0, 0);
                switch (helper)
                {
                    case Abilities.DirectionAbility.Bottom:
                        positionInPath = previousTargetPosition + new Vector2i(-1, -1);
                        break;
                    case Abilities.DirectionAbility.Left:
                        positionInPath = previousTargetPosition + new Vector2i(-1, 1);
                        break;
                    case Abilities.DirectionAbility.Right:
                        positionInPath = previousTargetPosition + new Vector2i(1, -1);
                        break;
                    case Abilities.DirectionAbility.Top:
                        positionInPath = previousTargetPosition + new Vector2i(1, 1);
                        break;
                    default:
                        Debug.Log("Slip: positionen liegen nicht korrekt nebeneinander! Abbruch");
                        break;
                }

                Vertex<VertexData> v1 =
                GameManager.Pathfinding.Graph.FindFirst(string.Concat(previousTargetPosition.X, ",",
                    previousTargetPosition.Y));
                Vertex<VertexData> v2 =
                    GameManager.Pathfinding.Graph.FindFirst(string.Concat(positionInPath.X, ",",
                        positionInPath.Y));

                if (v1 != null && v2 != null)
                {
                    try
                    {
                        FilterEdges<EdgeData, VertexData> edgeFilter =
                        new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                        FilterVertex<VertexData> vertexFilter =
                            new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

                        Path = GameManager.Pathfinding.Graph.AStar(v1, v2, 10,
                        edgeFilter, vertexFilter, GameManager.Pathfinding.ManhattanHeuristic);

                        slipTime = slipTime + currentSpeed/2;
                    }
                    catch (PathNotFoundException ex)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
                        
                // The loop condition tests the tile just accepted, so unless a break occurred the
                // slide ends on the first tile without a puddle.
                previousTargetPosition = positionInPath;

            } while (GameManager.BattleManager.Puddle.Any(currentPuddle =>
                        currentPuddle.FieldPosition.X == previousTargetPosition.X &&
                        currentPuddle.FieldPosition.Y == previousTargetPosition.Y));

            

            // The path to the slide's end is searched again from the hunter's tile; the slide
            // itself charges no movement points.
            if (previousTargetPosition != GUIHunter.Position.data.GridPosition)
            {
                Vertex<VertexData> v1 =
                GameManager.Pathfinding.Graph.FindFirst(string.Concat(GUIHunter.Position.data.GridPosition.X, ",",
                    GUIHunter.Position.data.GridPosition.Y));
                Vertex<VertexData> v2 =
                    GameManager.Pathfinding.Graph.FindFirst(string.Concat(previousTargetPosition.X, ",",
                        previousTargetPosition.Y));
                if (v1 == null || v2 == null)
                {
                    OnPathFinished(false); return;
                }

                FilterEdges<EdgeData, VertexData> edgeFilter =
                    new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                FilterVertex<VertexData> vertexFilter =
                    new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

                try
                {
                    Path = GameManager.Pathfinding.Graph.AStar(v1, v2, 10,
                        edgeFilter, vertexFilter, GameManager.Pathfinding.ManhattanHeuristic);
                }
                catch (PathNotFoundException ex)
                {
                    OnPathFinished(false);
                    return;
                }

                string slipping = Strings.FormatEx("l:SCTMoppingMonkSlip", GameManager.DefaultResources);
                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", slipping),
                GUIHunter.Gameobject.transform.position, Color.yellow, "hunter", 1f);

                GUIHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GUIHunter.Index);
                GUIHunter.Position = Path[Path.Count - 1];
                GUIHunter.Position.data.BlockedByHunter.Add(GUIHunter.Index);

                iTween.MoveTo(gameObject,
                    iTween.Hash("position",
                        GameManager.Pathfinding.FieldToPosition(Path[Path.Count - 1].data.GridPosition, false), "time",
                        slipTime, "oncomplete", "OnPathFinishedSlip", "easetype", iTween.EaseType.linear));
            }
            else
            {
                OnPathFinished(false);
            }
        }

        /// <summary>
        /// Counts down the cooldown of each weapon in inventory slots 1 to 8 by one per call and
        /// logs when one reaches zero. A Cooldown ability with Value 1 sets 2, so two calls pass
        /// before getMainWeapon accepts the weapon again.
        /// </summary>
        public
        void reduceWeaponCooldown()
        {
            for (int i = 1; i < 9; i++)
            {
                if (GUIHunter.Profile.Inventory.Contents.ContainsKey(i))
                {
                    BasicItem currentWeapon = GUIHunter.Profile.Inventory.Contents[i];
                    if (currentWeapon is Weapon)
                    {
                        Weapon currentGuiWeapon = currentWeapon as Weapon;
                        if (currentGuiWeapon.remainingCooldown > 0)
                        {
                            currentGuiWeapon.remainingCooldown--;
                            if (currentGuiWeapon.remainingCooldown == 0)
                            {
                                GameManager.BattleLog.Add(GUIHunter.Profile.Name.Split(' ')[GUIHunter.Profile.Name.Split(' ').Count()-1] + GameManager.Localization.GetString("BattlelogCooldown2"), Color.green);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the cooldown of every weapon in slots 1 to 8 at once.
        /// </summary>
        public
        void resetWeaponCooldown()
        {
            // cooldown zurücksetzen
            for (int i = 1; i < 9; i++)
            {
                if (GUIHunter.Profile.Inventory.Contents.ContainsKey(i))
                {
                    BasicItem currentWeapon = GUIHunter.Profile.Inventory.Contents[i];
                    if (currentWeapon is Weapon)
                    {
                        Weapon currentGuiWeapon = currentWeapon as Weapon;
                        if (currentGuiWeapon.remainingCooldown > 0)
                        {
                            currentGuiWeapon.remainingCooldown = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only above 100 percent of WeightCapacity, so exactly full is not too heavy; 41 of
        /// 40 is 102.5% and true. With a capacity of 0, any weight divides to infinity and counts
        /// as too heavy, while no weight gives NaN and false.
        /// </summary>
        public
        bool checkIfInventoryWeightIsTooHigh()
        {
            float inventoryWeight = GUIHunter.Profile.Inventory.Weight;
            float weightPercent = inventoryWeight / GUIHunter.Profile.WeightCapacity * 100;
            if (weightPercent > 100)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds CurrentAnimation from stance and weapon and plays it unless playAnimation is
        /// false. It does nothing unless GUIHunter exists and its hunter is this component. "_Gun"
        /// is always added in tutorial levels, and elsewhere only with a wielded weapon, emptyHands
        /// false and the hunter neither panicking nor dead. Example: a female hunter walking with a
        /// gun and facing Left plays f_Walk_Gun_W.
        /// </summary>
        public
        void SetCorrectIdleAnimation(BattleStance currentStance, bool playAnimation = true, bool emptyHands = false)
        {
            // empty check
            if (GUIHunter == null)
            {
                return;
            }
            if (!GUIHunter.hunter.Equals(this))
            {
                return;
            }

            string targetAnimationName = String.Empty;
            CurrentAnimation = String.Empty;

            if (currentStance == BattleStance.Idle)
            {
                targetAnimationName = "Idle";
            }
            else
            {
                targetAnimationName = "Walk";
            }

            if (GameManager.BattleManager.tutorialLevel || (GUIHunter.Profile.wieldsWeapon() && !emptyHands && !GUIHunter.Profile.isPanicking && !GUIHunter.Profile.isDead))
            {
                CurrentAnimation = "_Gun";
            }

            CurrentAnimation = targetAnimationName + CurrentAnimation;

            if (playAnimation)
            {
                PlayDirectedAnimation();
            }
        }

        /// <summary>
        /// Opens the door on the given tile through BattleManager.UseDoor only when the hunter is
        /// panicking or dying, whether that comes from the profile or from CurrentAction.
        /// </summary>
        private
        void nodeFinishedJob(Vector2i position)
        {
            if (GUIHunter.Profile.isPanicking || GUIHunter.hunter.CurrentAction == BattleAction.Panic || GUIHunter.Profile.isDead || GUIHunter.hunter.CurrentAction == BattleAction.Die)
                {
                    // Door OPEN 
                    GameManager.BattleManager.UseDoor(position, true, true, false);
                }
        }

        /// <summary>
        /// Reveals what the hunter can see from tempPosition and returns true only when a ghost not
        /// sighted before was revealed. At night, entering a Garden or Graveyard lights it and sets
        /// its motionSensorRounds to 3. A ghost counts as seen when both grid cells exist and the
        /// sight line, blocked by walls and doors, passes under the hunter's NightVision. Animals
        /// are revealed the same way without affecting the result, and rooms are checked last.
        /// </summary>
        public
        bool Sightings(Vector2i tempPosition)
        {
            bool sighted = false;

            if (GameManager.GameTimeSimulator.IsNighttime)
            {
                RoomEntity currentRoom;
                if (!GameManager.Level.GetRoom(tempPosition, out currentRoom))
                    throw new Exception("Raum nicht gefunden (sightings!)");

                if (currentRoom.Data.RoomType.Equals("Garden") || currentRoom.Data.RoomType.Equals("Graveyard"))
                {
                    currentRoom.Data.motionSensorRounds = 3;
                    if (!currentRoom.Data.IsLit)
                    {
                        currentRoom.Data.IsLit = true;
                    }
                }
            }
        
            Vertex<VertexData> v1;
            GameManager.Pathfinding.FieldPositionToVertex(tempPosition, out v1);

            foreach (BasicGhost currentGhost in GameManager.BattleManager.Ghosts)
            {
                Vertex<VertexData> v2;
                GameManager.Pathfinding.FieldPositionToVertex(currentGhost.FieldPosition.GridPosition, out v2);

                if (v1 == null || v2 == null)
                {
                    Debug.Log("v1 oder v2 in sighting ist null");
                    continue;
                }

                //sight
                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);

                if (GameManager.Pathfinding.Grid[currentGhost.FieldPosition.GridPosition.Y][currentGhost.FieldPosition.GridPosition.X] != null &&
                    GameManager.Pathfinding.Grid[tempPosition.Y][tempPosition.X] != null &&
                   GameManager.LineOfSight.HasLineOfSight(v1.data.GridPosition, v2.data.GridPosition, edgeFilter, GUIHunter.Profile.NightVision))
                {
                    // A ghost targeting this hunter learns its new tile only if it can also see
                    // back under its own nightVision; animals below update their target with the
                    // hunter's sight alone.
                    if (currentGhost.Profile.targetHunterIndex == GUIHunter.Index && GameManager.LineOfSight.HasLineOfSight(v1.data.GridPosition, v2.data.GridPosition, edgeFilter, currentGhost.Profile.nightVision))
                    {
                        currentGhost.Profile.targetPosition = tempPosition;
                    }
                    if (!currentGhost.Profile.IsSighted)
                    {
                        sighted = true;

                        // Invisible ghosts are marked sighted, but their renderer is not turned
                        // on.
                        if (!currentGhost.Profile.isInvisible)
                        {
                            currentGhost.GameObject.renderer.enabled = true;
                        }

                        currentGhost.Profile.IsSighted = true;

                        // When any TeaRex or TeaRexling is seen, the ghost in slot 0 is shown,
                        // marked sighted and has Stunned set to 0, and every TeaRexling is marked
                        // sighted but hidden.
                        if (currentGhost.Profile.ghostType == GhostType.TeaRexling || currentGhost.Profile.ghostType == GhostType.TeaRex)
                        {
                            GameManager.BattleManager.Ghosts[0].GameObject.renderer.enabled = true;
                            GameManager.BattleManager.Ghosts[0].Profile.IsSighted = true;
                            GameManager.BattleManager.Ghosts[0].Profile.Stunned = 0;

                            List<BasicGhost> kinder = GameManager.BattleManager.Ghosts.Where(ghost => ghost.Profile.ghostType == GhostType.TeaRexling)
                            .ToList();
                            foreach (BasicGhost c in kinder)
                            {
                                c.Profile.IsSighted = true;
                                c.GameObject.renderer.enabled = false;
                            }
                        }

                        // Discovery is logged and OnDiscovered runs only the first time for each
                        // ghost.
                        if (!currentGhost.Profile.Discovered)
                        {
                            currentGhost.Profile.Discovered = true;
                            GameManager.BattleLog.Add(
                                currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogDiscovered"),
                                Color.white);

                            currentGhost.OnDiscovered();
                        }
                    }
                }
            }
            
            foreach (BasicAnimal currentGhost in GameManager.BattleManager.Animals)
            {
                Vertex<VertexData> v2;
                GameManager.Pathfinding.FieldPositionToVertex(currentGhost.FieldPosition, out v2);

                if (v1 == null || v2 == null)
                {
                    Debug.Log("v1 oder v2 in animal sighting is null");
                    continue;
                }


                //sight
                FilterEdges<EdgeData, VertexData> edgeFilter =
                    new FilterEdges<EdgeData, VertexData>(
                        PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                if (GameManager.LineOfSight.HasLineOfSight(v1.data.GridPosition, v2.data.GridPosition, edgeFilter, GUIHunter.Profile.NightVision))
                {
                    if (currentGhost.Profile.targetHunterIndex == GUIHunter.Index)
                    {
                        currentGhost.Profile.targetPosition = tempPosition;
                    }
                    if (!currentGhost.Profile.IsSighted)
                    {
                        currentGhost.GameObject.renderer.enabled = true;
                        currentGhost.Profile.IsSighted = true;
                    }
                }
            }

            SightingCheckRooms(tempPosition);
            return sighted;
        }

        /// <summary>
        /// Marks hidden rooms visible when any of their doors is in sight from position, and never
        /// handles Garden or Graveyard rooms. everyRoomsVisible turns false for any out-of-sight
        /// door of a room that was hidden at the check, even when another door revealed the room.
        /// It stays true when no hidden room is left to test, and the Explorer achievement also
        /// needs MissionsCompleted above 0.
        /// </summary>
        public
        void SightingCheckRooms(Vector2i position)
        {
            Vertex<VertexData> v1;
            GameManager.Pathfinding.FieldPositionToVertex(position, out v1);
            bool everyRoomsVisible = true;

            for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
            {
                RoomEntity currentRoom = GameManager.Level.GetRooms()[i];

                if (currentRoom.Data.IsVisible == false &&
                    !currentRoom.Data.RoomType.Equals("Garden") &&
                    !currentRoom.Data.RoomType.Equals("Graveyard"))
                {
                    FilterEdges<EdgeData, VertexData> edgeFilter =
                        new FilterEdges<EdgeData, VertexData>(
                            PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                    foreach (KeyValuePair<Vector2i, Direction> door in currentRoom.GetRoomDoors())
                    {
                        Vertex<VertexData> v2;
                        GameManager.Pathfinding.FieldPositionToVertex(new Vector2i(door.Key.X, door.Key.Y), out v2);

                        if (GameManager.LineOfSight.HasLineOfSight(v1.data.GridPosition,
                            v2.data.GridPosition, edgeFilter, GUIHunter.Profile.NightVision))
                        {
                            currentRoom.Data.IsVisible = true;

                            // Seeing a door of a hidden Childsroom gives 11 chances in 101 of a
                            // shoutout, if none ran within the last 3 seconds.
                            if (Time.time > GameManager.BattleManager.shoutoutLimiter &&
                                currentRoom.Data.RoomType.Equals("Childsroom") && Random.Range(0, 101) <= 10)
                            {
                                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                                Shoutout(GUIHunter.Profile.Gender, ShoutoutType.Kinderzimmer, true);
                            }
                        }
                        else
                        {
                            everyRoomsVisible = false;
                        }
                    }
                }
            }
            if (everyRoomsVisible && GameManager.Statistics.MissionsCompleted > 0)
            {
                GameManager.AchievementController.AchievementExplorer();
            }
        }

        /// <summary>
        /// Sets Facing from the step between the hunter's current tile, taken from its transform,
        /// and Path at _currentNodeIndex: (+1,+1) gives Top, (-1,+1) Left, (+1,-1) Right and
        /// (-1,-1) Bottom. Any other offset, the same tile included, keeps Facing. Example: from
        /// (2,3) to (1,4) gives Left.
        /// </summary>
        public
        void AdaptOrientation()
        {
            Direction newDirection = this.Facing;
            Vector2i currentVector = GameManager.Pathfinding.PositionToField(base.transform.position);
            Vector2i targetVector = this.Path[this._currentNodeIndex].data.GridPosition;
            Vector2i candidate = currentVector + new Vector2i(1, 1);

            if (object.Equals(candidate, targetVector))
            {
                newDirection = Direction.Top;
            }

            candidate = currentVector + new Vector2i(-1, 1);
            if (object.Equals(candidate, targetVector))
            {
                newDirection = Direction.Left;
            }

            candidate = currentVector + new Vector2i(1, -1);
            if (object.Equals(candidate, targetVector))
            {
                newDirection = Direction.Right;
            }

            candidate = currentVector + new Vector2i(-1, -1);
            if (object.Equals(candidate, targetVector))
            {
                newDirection = Direction.Bottom;
            }

            this.Facing = newDirection;
        }

        /// <summary>
        /// Appends the Facing suffix to CurrentAnimation and either plays the clip now or queues it
        /// behind the running clip; a Facing outside the four directions throws.
        /// </summary>
        public
        void PlayDirectedAnimation(bool queued)
        {
            string directionString = string.Empty;

            switch (this.Facing)
            {
                case Direction.Top:
                    directionString = "_N";
                    break;
                case Direction.Left:
                    directionString = "_W";
                    break;
                case Direction.Right:
                    directionString = "_E";
                    break;
                case Direction.Bottom:
                    directionString = "_S";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (!queued)
            {
                PlayAnimation(this.CurrentAnimation + directionString);
            }
            else
            {
                PlayQueuedAnimation(this.CurrentAnimation + directionString);
            }

            
        }

        public
        void PlayDirectedAnimation()
        {
            PlayDirectedAnimation(false);
        }

        /// <summary>
        /// Female hunters use clips with an f_ prefix; the sprite animator is fetched on every
        /// call.
        /// </summary>
        private
        void PlayAnimation(string animationName)
        { if (GUIHunter.Profile.Gender == Gender.Female)
            {
            GetComponent<tk2dSpriteAnimator>().Play("f_" + animationName);
            }
            else
            {
                GetComponent<tk2dSpriteAnimator>().Play(animationName);
            }
        }

        /// <summary>
        /// Plays animationName once the current clip completes. The handler clears itself before
        /// playing, so it fires once, and setting it replaces any earlier handler, so only the
        /// latest queued clip plays. The name is captured when queuing, so later changes to
        /// CurrentAnimation do not affect it.
        /// </summary>
        private
        void PlayQueuedAnimation(string animationName)
        {
            var animator = GetComponent<tk2dSpriteAnimator>();
            animator.AnimationCompleted = delegate(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip clip)
            {
                animator.AnimationCompleted = null;
                PlayAnimation(animationName);
            };
            
        }

        /// <summary>
        /// Picks a random shoutout for the current language, the condition and the gender, and
        /// returns its text and sound ID. The language picks one of three tables, and any other
        /// language throws. The condition is matched by its enum name, and IsMaleSound is 1 for
        /// male and 0 otherwise. When no ID matches, false is returned with empty text and sound 0.
        /// </summary>
        private
        bool getRandomShoutout(Gender hunterGender, ShoutoutType shoutoutType, out string text, out int sound)
        {
            string languageKey;

            switch (GameManager.Localization.CurrentShoutoutLanguage)
            {
                case "deu":
                    languageKey = "ShoutoutsDEU";
                    break;
                case "eng":
                    languageKey = "ShoutoutsENG";
                    break;
                case "fra":
                    languageKey = "ShoutoutsFRA";
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            var shoutoutTable = GameManager.GameDb.QueryGeneric("SELECT ShoutoutID FROM " + languageKey + " WHERE Condition = ? AND IsMaleSound = ?",
                shoutoutType.ToString(),
                hunterGender == Gender.Male ? 1 : 0);

            List<int> shoutouts = shoutoutTable.rows.Select(row =>
                DatabaseHelper.Get<int>(row, "ShoutoutID")).ToList();

            // After the shuffle the first ID is a random pick among the matches.
            Collections.Shuffle(shoutouts);

            if (shoutouts.Count == 0)
            {
                Debug.LogWarning("No Shoutout found - suppressing shoutout");
                text = string.Empty;
                sound = 0;
                return false;
            }

            // The word Shoutouts after the table name is an SQL alias, so text and sound come from
            // the same language table. A missing text row throws, and a missing sound row yields
            // 99999, which Shoutout treats as no sound.
            shoutoutTable =
                GameManager.GameDb.QueryGeneric("SELECT Text FROM " + languageKey + " Shoutouts WHERE ShoutoutID = ?", shoutouts[0]);

            if (shoutoutTable.rows.Count == 0)
                throw new SQLException();
            SimpleDataRow textrow = shoutoutTable.rows[0];
            text = DatabaseHelper.Get<string>(textrow, "Text");
            shoutoutTable =
                GameManager.GameDb.QueryGeneric("SELECT SoundID FROM " + languageKey + " Shoutouts WHERE ShoutoutID = ?", shoutouts[0]);
            if (shoutoutTable.rows.Count == 0)
            {
                sound = 99999;
            }
            else
            {
                SimpleDataRow soundRow = shoutoutTable.rows[0];
                sound = DatabaseHelper.Get<int>(soundRow, "SoundID");
            }
            return true;
        }

        /// <summary>
        /// Shows a random shoutout for the condition, and does nothing when none matches. With the
        /// bubble, the label is filled and resized and fades in over 0.5 seconds; the sound, if
        /// any, starts when the fade-in completes. The fade-out starts 4 seconds after the call and
        /// lasts 0.5. Without the bubble only the sound plays, though the label text is still
        /// replaced.
        /// </summary>
        public
        void Shoutout(Gender hunterGender, ShoutoutType shoutoutType, bool showShoutoutBubble = true)
        {
            Debug.Log("shoutout");
            string text;
            int sound;
            if (!getRandomShoutout(hunterGender, shoutoutType, out text, out sound))
                return;

            ShoutoutSizer.ContentLabel.text = text;
            ShoutoutSizer.Resize();

            Debug.Log("shoutout sound-id: " + sound);
            Debug.Log("shoutout sound-text: " + text);
            Debug.Log("shoutouttype: " + shoutoutType);

            if (showShoutoutBubble)
            {
                if (sound != 99999)
                {
                    iTween.ValueTo(gameObject,
                        iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "UpdateShoutoutAlpha", "oncomplete",
                            "PlayShoutoutSound", "oncompleteparams", sound));
                }
                else
                {
                    iTween.ValueTo(gameObject,
                        iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "UpdateShoutoutAlpha"));
                }

                iTween.ValueTo(gameObject,
                    iTween.Hash("from", 1f, "to", 0f, "delay", 4f, "time", 0.5f, "onupdate", "UpdateShoutoutAlpha"));
            }
            else
            {
                if (sound != 99999)
                {
                    PlayShoutoutSound(sound);
                }
            }
        }

        /// <summary>
        /// Same fade-in and delayed fade-out as Shoutout, for a given text and without sound.
        /// </summary>
        public
        void ShoutoutBubble(string text)
        {
            ShoutoutSizer.ContentLabel.text = text;
            ShoutoutSizer.Resize();

            iTween.ValueTo(gameObject,
                iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "UpdateShoutoutAlpha"));

            iTween.ValueTo(gameObject,
                iTween.Hash("from", 1f, "to", 0f, "delay", 4f, "time", 0.5f, "onupdate", "UpdateShoutoutAlpha"));
        }

        /// <summary>
        /// iTween onupdate target for all bubble fades, writing the tweened value from 0 to 1 or 1
        /// to 0 into the panel's alpha.
        /// </summary>
        private
        void UpdateShoutoutAlpha(float value)
        {
            ShoutoutSizer.MainPanel.alpha = value;
        }

        /// <summary>
        /// Looks up the clip path by SoundID in the current language's shoutout list and plays it
        /// in the Voice group, passing the ID as a short and the preloaded shoutout cache by
        /// reference; iTween calls it with the ID when a shoutout's fade-in completes.
        /// </summary>
        private
        void PlayShoutoutSound(int SoundID)
        {
            string soundPath;
            switch (GameManager.Localization.CurrentShoutoutLanguage)
            {
                case "deu":
                    soundPath = GameManager.SoundManager.ShoutOutsDEU[SoundID];
                    break;

                case "eng":
                    soundPath = GameManager.SoundManager.ShoutOutsENG[SoundID];
                    break;

                case "fra":
                    soundPath = GameManager.SoundManager.ShoutOutsFRA[SoundID];
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            GameManager.SoundManager.Play2DSound(soundPath, (short)SoundID,
                                                ref GameManager.SoundManager.PreloadedShoutOuts, SoundGroup.Voice);
        }

        /// <summary>
        /// Returns the step count of the best path, which is the vertex count minus one, or 99999
        /// when there is none. The path found is stored in Path, replacing any walk in progress,
        /// and RunYourPath reads its last vertex.
        /// </summary>
        public
        int HowLongWouldBeYourPath(Vector2i start, Vector2i target, FilterEdges<EdgeData, VertexData> edgeFilter, FilterVertex<VertexData> vertexFilter)
        {
            //Ziel-Vertices suchen
            Vertex<VertexData> v1 = GameManager.Pathfinding.Graph.FindFirst(string.Concat(start.X, ",", start.Y));
            Vertex<VertexData> v2 = GameManager.Pathfinding.Graph.FindFirst(string.Concat(target.X, ",", target.Y));

            // Weg finden
            try
            {
                Path = GameManager.Pathfinding.Graph.AStar(v1, v2, 10, edgeFilter, vertexFilter,
                    GameManager.Pathfinding.ManhattanHeuristic);
            }
            catch (PathNotFoundException)
            {
                return 99999;
            }

            return Path.Count - 1;
        }

        /// <summary>
        /// Walks to the last vertex of the Path left by HowLongWouldBeYourPath, which must not be
        /// empty; MoveToField searches the route again from start.
        /// </summary>
        public
        bool RunYourPath(Vector2i start, Vector2i target, bool ignoreRange, bool ignoreAP, int extraMovementPoints, bool speedSet, float speed, FilterEdges<EdgeData, VertexData> edgeFilter, FilterVertex<VertexData> vertexFilter)
        {
            Vector2i route = new Vector2i();
            route.X = Path[Path.Count - 1].data.GridPosition.X;
            route.Y = Path[Path.Count - 1].data.GridPosition.Y;
            return MoveToField(start, route, false, false, extraMovementPoints, false,0, edgeFilter, vertexFilter);
        }

        /// <summary>
        /// Drops the final vertex; MoveToField's panic trimming calls it repeatedly, and the path
        /// must not be empty.
        /// </summary>
        public
        void CutPathAtTheEnd()
        {
            Path.RemoveAt(Path.Count - 1);
        }

        /// <summary>
        /// End of the simpler walk driven by OnNodeFinishedHQ: clears the path and the walking
        /// flag, plays idle without a gun, resets the index and removes only NPCActive.
        /// </summary>
        private
        void OnPathFinishedHQ()
        {
            Path.Clear();
            _isWalking = false;
            CurrentAnimation = "Idle";
            _currentNodeIndex = 0;

            PlayDirectedAnimation();

            GameManager.RemoveState(GameManager.GameState.NPCActive);
        }

        /// <summary>
        /// Alternative walk loop with a fixed 0.5 seconds per tile and no points, sightings, doors
        /// or hazards. Each call first advances the index and then tweens to that vertex with
        /// itself as callback, and the loop ends once the index reaches the vertex count.
        /// </summary>
        private
        void OnNodeFinishedHQ()
        {
            _currentNodeIndex++;
            if (_currentNodeIndex >= Path.Count)
            {
                OnPathFinishedHQ();
                return;
            }
            Vector3 targetPosition = GameManager.Pathfinding.FieldToPosition(Path[_currentNodeIndex].data.GridPosition, false);
            iTween.MoveTo(gameObject,
                iTween.Hash("position", targetPosition, "time", 0.5f, "oncomplete", "OnNodeFinishedHQ", "easetype",
                    iTween.EaseType.linear));
            AdaptOrientation();

            CurrentAnimation = "Walk";
            PlayDirectedAnimation();
            
        }
    }
}
