/*
 * Carries out the current hunter's sensor use during battle and builds the matching tooltip lines.
 * UseScanner spends an action point, plays the sound and animation, grants first-use experience
 * and then runs the effects that belong to the main sensor's EffectID, from a ghost count up to
 * revealing the whole house or damaging nearby ghosts. Its helpers change shared battle state
 * directly: room visibility and light, ghost sighting and rendering, and the ghost list. The two
 * public fields keep the strongest information level and the abilities flag seen so far.
 * GetSensorEffect lists the same effects per ID as text.
 */
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Management
{
    public class Scanner
    {
        /// <summary>
        /// Only ever raised by UseScanner, to 1 or 2, so a weaker sensor used later never lowers
        /// the level an earlier one reached.
        /// </summary>
        public int additionalTooltipInformationLevel = 0;
        /// <summary>
        /// Set to true by several sensor effects and never set back to false in this class.
        /// </summary>
        public bool showSpecialAbilities = false;

        public void ShowNumberOfGhosts()
        {
            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSensorAmountGhosts") +
                                      GameManager.BattleManager.Ghosts.Count + ".", Color.white);
            GameManager.BattleManager.CurrentHunter.hunter.ShoutoutBubble(
                GameManager.BattleManager.Ghosts.Count.ToString() + GameManager.Localization.GetString("ShoutoutBubbleSensor"));
        }

        public void UseScanner()
        {
            // Voice lines are throttled to one every 3 seconds; Random.Range with ints excludes
            // the top value, so 31 of the 101 values from 0 to 100 pass, about a 31 percent
            // chance.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 30)
            {
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                GameManager.BattleManager.CurrentHunter.hunter.Shoutout(GameManager.BattleManager.CurrentHunter.Profile.Gender, ShoutoutType.Sensor, true
                    );
            }
            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.UseSensor, SoundGroup.Effects);
            Hunter hunter = GameManager.BattleManager.CurrentHunter;
            // The action point is consumed on every use, before the effect is known, including for
            // an unknown EffectID.
            GameManager.BattleManager.CurrentHunter.Profile.ConsumeAP();
            hunter.hunter.CurrentAnimation = "Scanner";
            hunter.hunter.PlayDirectedAnimation();
            // Experience is granted only on a hunter's first scan and scales with the ghosts
            // present; a factor of 5 with 4 ghosts gives 20 Intelligence points.
            if (hunter.Profile.usedScanner == false)
            {
                hunter.Profile.usedScanner = true;
                float xp = GameManager.BattleManager.GainEP_Intelligence_ScannerUsedFirstTime*
                           GameManager.BattleManager.Ghosts.Count;
                hunter.Profile.GainEP(HunterProfile.ProfileValue.Intelligence, xp);
            }

            Sensor usedSensor = GameManager.BattleManager.CurrentHunter.Profile.getMainSensor();
            if (!GameManager.Statistics.AchievementSensor)
            {
                GameManager.AchievementController.AchievementSensor();
            }
            // Effects build on each other by ID: IDs 1 to 6 announce the ghost count, and higher
            // IDs add fog clearing, pings, ghost reveals, lights or damage instead.
            switch (usedSensor.EffectID)
            {
                case 1:
                    ShowNumberOfGhosts();
                    break;
                case 2:
                    ShowNumberOfGhosts();
                    showSpecialAbilities = true;
                    break;
                case 3:
                    ShowNumberOfGhosts();
                    // Each level change only raises the value, so a later weaker sensor keeps the
                    // higher level.
                    if(additionalTooltipInformationLevel < 1)
                        additionalTooltipInformationLevel = 1;
                    break;
                case 4:
                    ShowNumberOfGhosts();
                    ClearFogInNearbyRooms();
                    showSpecialAbilities = true;
                    break;
                case 5:
                    ShowNumberOfGhosts();
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    break;
                case 6:
                    ShowNumberOfGhosts();
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    PingRoomsWithGhosts();
                    break;
                case 7:
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    ClearFogInWholeHouse();
                    PingRoomsWithGhosts();
                    break;
                case 8:
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    ClearFogInNearbyRooms();
                    ShowNearbyGhosts();
                    
                    break;
                case 9:
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    ShowAllGhosts();
                    ClearFogInWholeHouse();
                    TurnOnAllLights();
                    break;
                case 10:
                    if (additionalTooltipInformationLevel < 2)
                        additionalTooltipInformationLevel = 2;
                    showSpecialAbilities = true;
                    ShowAllGhosts();
                    ClearFogInWholeHouse();
                    damageToEveryGhostNearby(2);
                    break;
                // An unknown EffectID logs a message but still costs the action point spent above.
                default:
                    Debug.Log("Sensor-effectid nicht gefunden!");
                    break;
            }
        }

        /// <summary>
        /// Deals damage to each visible, non-TeaRexling ghost within Manhattan distance 8 of the
        /// current hunter and removes any ghost the damage destroys.
        /// </summary>
        public void damageToEveryGhostNearby(int damage)
        {
            int radius = 8;
            // Iterating over a copy made by ToList lets a destroyed ghost be removed from Ghosts
            // inside the loop without breaking the enumeration.
            foreach (var currentGhost in GameManager.BattleManager.Ghosts.ToList())
            {
                if (currentGhost.Profile.isInvisible == false && currentGhost.Profile.ghostType != GhostType.TeaRexling)
                {
                    int x = 0;
                    int y = 0;
                    x = currentGhost.FieldPosition.GridPosition.X - GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X;
                    y = currentGhost.FieldPosition.GridPosition.Y - GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y;
                    if (x < 0) x *= -1;
                    if (y < 0) y *= -1;
                    // Manhattan distance from absolute differences: a ghost at (5,3) and a hunter
                    // at (2,7) give 3 + 4 = 7, which is within radius 8.
                    if (radius >= x + y)
                    {
                        GameManager.BattleLog.Add(currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogSuffers") + damage + GameManager.Localization.GetString("BattlelogSensorDamage"), Color.green);
                        // A true result from takeDamage is treated as the ghost's destruction,
                        // which is logged, announced and followed by removal.
                        if (currentGhost.Profile.takeDamage(damage))
                        {
                            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") + currentGhost.Profile.LocalizedGhostType +
                                                      GameManager.Localization.GetString("BattlelogDestroyed"), Color.green);
                            GameManager.ScrollingCombatText.HUDText(
                                GameManager.Localization.GetString("SCTSummoned"), Color.red, 1f);

                            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed, SoundGroup.Effects);

                            // Removal order: catch handling, freeing the ghost's ID from its
                            // field's blockers, destroying the object after 1.5 seconds, dropping
                            // it from Ghosts, then a level-state check in 3 seconds.
                            currentGhost.OnCaught();
                            currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                            Object.Destroy(currentGhost.GameObject, 1.5f);
                            GameManager.BattleManager.Ghosts.Remove(currentGhost);
                            GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                        }
                        // The hit marks are set on every damaged ghost, including one just removed
                        // from the list.
                        currentGhost.Profile.wasHitByHunterIndex = GameManager.BattleManager.CurrentHunter.Index;
                        currentGhost.Profile.wasHit = true;
                        if (currentGhost.Profile.ghostType == GhostType.TeaRexling)
                        {
                            //for teaRexlings the whole chain hast to be marked as hit
                            GameManager.BattleManager.Ghosts[0].Profile.wasHit = true;
                            GameManager.BattleManager.Ghosts[0].Profile.wasHitByHunterIndex = GameManager.BattleManager.CurrentHunter.Index;
                        }
                    }
                }

            }
        }


        /// <summary>
        /// Lights every room only at night, but rechecks sightings for all hunters in both cases.
        /// </summary>
        public void TurnOnAllLights()
        {
            if (GameManager.GameTimeSimulator.IsNighttime)
            {
                for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
                {
                    RoomEntity room = GameManager.Level.GetRooms()[i];
                    room.Data.IsLit = true;
                }
            }
            GameManager.BattleManager.CheckSightingsForAllHunters();
        }


        /// <summary>
        /// Makes rooms visible at points on the four diagonals from the hunter, from step 2 up to
        /// md minus 1.
        /// </summary>
        public void ClearFogInNearbyRooms()
        {
            // md is 1.5 times walking distance rounded up; a walking distance of 5 gives ceil(7.5)
            // = 8, so steps 2 to 7 yield 24 points.
            int md = Mathf.CeilToInt(GameManager.BattleManager.CurrentHunter.Profile.WalkingDistance*1.5f);
            Debug.Log("md: " + md);
            List<Vector2i> arr = new List<Vector2i>();
            for (int i = 2; i < md; i++)
            {
                arr.Add(new Vector2i(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X + i,
                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y + i));
                arr.Add(new Vector2i(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X - i,
                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y - i));
                arr.Add(new Vector2i(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X + i,
                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y - i));
                arr.Add(new Vector2i(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X - i,
                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y + i));
            }

            foreach (Vector2i gridPosition in arr)
            {
                RoomEntity room;
                // InBounds is tested first so that Grid, indexed by Y then X, is only read inside
                // the grid; points outside it or on empty cells are skipped.
                if (GameManager.Pathfinding.InBounds(gridPosition) &&
                    GameManager.Pathfinding.Grid[gridPosition.Y][gridPosition.X] != null &&
                    GameManager.Level.GetRoom(gridPosition, out room))
                {
                    room.Data.IsVisible = true;
                }
            }

        }

        /// <summary>
        /// Reveals visible, non-TeaRexling ghosts within the same Manhattan distance md that
        /// ClearFogInNearbyRooms uses, by marking them sighted and turning on their renderer.
        /// </summary>
        public void ShowNearbyGhosts()
        {
            int md = Mathf.CeilToInt(GameManager.BattleManager.CurrentHunter.Profile.WalkingDistance * 1.5f);
            foreach (var ghost in GameManager.BattleManager.Ghosts)
            {
                if (ghost.Profile.isInvisible == false && ghost.Profile.ghostType != GhostType.TeaRexling)
                {
                    int x = 0;
                    int y = 0;
                    x = ghost.FieldPosition.GridPosition.X - GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.X;
                    y = ghost.FieldPosition.GridPosition.Y - GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y;
                    if (x < 0) x *= -1;
                    if (y < 0) y *= -1;
                    if (md >= x + y)
                    {
                        ghost.Profile.IsSighted = true;
                        ghost.GameObject.renderer.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reveals every visible, non-TeaRexling ghost regardless of distance, the same way
        /// ShowNearbyGhosts does.
        /// </summary>
        public void ShowAllGhosts()
        {
            foreach (var ghost in GameManager.BattleManager.Ghosts)
            {
                if (ghost.Profile.isInvisible == false && ghost.Profile.ghostType != GhostType.TeaRexling)
                {
                    ghost.Profile.IsSighted = true;
                    ghost.GameObject.renderer.enabled = true;
                }
            }
        }
        /// <summary>
        /// Marks every room of the level visible; light and sightings are left unchanged.
        /// </summary>
        public void ClearFogInWholeHouse()
        {
            for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
            {
                RoomEntity room = GameManager.Level.GetRooms()[i];
                room.Data.IsVisible = true;
            }
        }

        /// <summary>
        /// Puts a short-lived blip on each ghost in the list, without the visibility or type checks
        /// used by the reveal methods.
        /// </summary>
        public void PingRoomsWithGhosts()
        {
            foreach (var ghost in GameManager.BattleManager.Ghosts)
            {
                Vector3 targetVec = ghost.Profile.gameObject.transform.position;
                // The blip is placed one unit further toward negative z than the ghost and is
                // destroyed after 2 seconds.
                targetVec.z -= 1;
                GameObject dm = Object.Instantiate(GameManager.PrefabManager.Blip, targetVec, Quaternion.identity) as GameObject;
                Object.Destroy(dm, 2);
            }
        }

        /// <summary>
        /// Builds bullet-point tooltip lines for a sensor, one per effect that UseScanner applies
        /// for the same EffectID, each prefixed with the BulletText setting.
        /// </summary>
        public string[] GetSensorEffect(Sensor sensor)
        {
            List<string> effect = new List<string>();
            var bulletText = GameManager.Settings.GetString("BulletText");
            switch (sensor.EffectID)
            {
                case 1:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount")); // name ghost
                    break;
                case 2:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount")); // name ghost 
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    break;
                case 3:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount"));  // name ghost 
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAdditionalInformation")); // addinfo
                    break;
                case 4:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount")); // name ghost 
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorNearbyFOW")); // single fog
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    break;
                case 5:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount")); // name ghost 
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    break;
                case 6:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostCount")); // name ghost 
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostActivitiesVague")); // vague
                    break;
                case 7:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorFOW"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostActivitiesVague")); // vague 
                    break;
                case 8:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorNearbyFOW")); //fog
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostActivitiesNearby")); // nearby
                    break;
                case 9:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostActivitiesAll")); // all
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorLight")); //licht
                    break;
                case 10:
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorAllInformation")); // addinfo
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostAbilities"));
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorGhostActivitiesAll")); // all
                    effect.Add(bulletText + " " + GameManager.Localization.GetString("SensorDMG")); // dmg
                    break;
                // An unknown EffectID logs a message and yields an empty array.
                default:
                    Debug.Log("Sensor-effectid nicht gefunden!");
                    break;

            }
            return effect.ToArray();
        }
    }
}
