/*
 * Awards one-off achievements when other game code reports events such as catches, hires, firings,
 * wins and visited settings. Each public method updates counters in GameManager.Statistics and
 * checks thresholds or conditions. For each newly met achievement it sets that achievement's
 * Statistics flag, stores it with Savegames.SetGlobalSingleton under a string key, shows a popup
 * through Show and then calls AchievementEarned. The Statistics flags are the shared state that
 * prevent repeats; most methods test the flag first, though a few award on every call.
 * AchievementEarned counts each award, plays the sound and can award collector tiers by calling
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

using Garvetra.Helper;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    /// <summary>
    /// Defines no Unity callbacks here; all work happens when callers invoke the public methods at
    /// the moment an event occurs, so nothing is awarded unless some other code calls in.
    /// </summary>
    public class AchievementController : MonoBehaviour
    {
        #region Hide

        /// <summary>
        /// Public for other code but hidden from the inspector, so the 10.0 initializer is the
        /// value unless code assigns another.
        /// </summary>
        [HideInInspector]
        public float DisplayTime = 10.0f;

        bool isActive = false;
        bool IsFading = false;

        [HideInInspector]
        public float RemainingTime;
        /// <summary>
        /// Stores keys that arrive while the popup panel is already visible, in arrival order. Each
        /// entry is the raw text key as passed to Show, not a localized string, and the header is
        /// not kept.
        /// </summary>
        public List<string> queue = new List<string>();

        #endregion

        #region Custom

        /// <summary>
        /// Decides by whether the panel's Main object is active in the hierarchy. If it is not,
        /// both keys go through Localization.GetString and are passed to Achievements.Show at once.
        /// If it is, only the text key is appended to queue. Callers pass localization keys, never
        /// display text.
        /// </summary>
        public void Show(string header, string text)
        {
            if (!GameManager.GuiReference.Achievements.Main.activeInHierarchy)
            {
                GameManager.GuiReference.Achievements.Show(GameManager.Localization.GetString(header), GameManager.Localization.GetString(text));
                return;
            }
            else
            {
                // The header key is not stored on this path; only the unlocalized text key is
                // kept.
                queue.Add(text);
                return;
            }
        }

        /// <summary>
        /// Handles one caught ghost: the catch counter and the set of encountered types are updated
        /// first, then two separate tier chains run, one on the number of types and one on the
        /// number of catches.
        /// </summary>
        public void GhostsCaught(GhostType ghosttype)
        {
            // Raised before any check, so the thresholds compare against a count that includes
            // this catch; the fifth catch makes CaughtGhosts 5 and meets the >= 5 tier in the same
            // call.
            GameManager.Statistics.CaughtGhosts++;
            // The type-tier checks below read EncounteredGhostTypes.Count after this add attempt.
            GameManager.Statistics.EncounteredGhostTypes.TryAdd(ghosttype);

            // Type tiers are tested lowest first with else-if, so at most one type tier is awarded
            // per call. If a save already holds 5 types with neither tier flag set, this call
            // awards tier 1 and the next catch awards tier 2.
            if (!GameManager.Statistics.AchievementGhostsCaught1 && GameManager.Statistics.EncounteredGhostTypes.Count >= 3)
            {
                // Each award block follows the same order: set the in-memory flag, persist it
                // under a string key, show the popup, then count it through AchievementEarned.
                GameManager.Statistics.AchievementGhostsCaught1 = true;
                Show("AchievementGhostCaught1Header", "AchievementGhostCaught1");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhostCaught1", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhostsCaught2 && GameManager.Statistics.EncounteredGhostTypes.Count >= 5)
            {
                GameManager.Statistics.AchievementGhostsCaught2 = true;
                Show("AchievementGhostCaught2Header", "AchievementGhostCaught2");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhostCaught2", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhostsCaught3 && GameManager.Statistics.EncounteredGhostTypes.Count >= 10)
            {
                GameManager.Statistics.AchievementGhostsCaught3 = true;
                Show("AchievementGhostCaught3Header", "AchievementGhostCaught3");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhostCaught3", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhostsCaught4 && GameManager.Statistics.EncounteredGhostTypes.Count >= 15)
            {
                GameManager.Statistics.AchievementGhostsCaught4 = true;
                Show("AchievementGhostCaught4Header", "AchievementGhostCaught4");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhostCaught4", true);
                AchievementEarned();
            }

            // A separate chain from the type tiers, so one catch can earn a type tier and a count
            // tier together. This chain tests highest first: with CaughtGhosts at 100 and no count
            // tier earned, only the 100 tier is awarded now. The next catch (101) skips it by its
            // flag and awards the 50 tier, and so on down, one per call.
            if (!GameManager.Statistics.AchievementGhosts100 && GameManager.Statistics.CaughtGhosts >= 100)
            {
                GameManager.Statistics.AchievementGhosts100 = true;
                Show("AchievementsGhosts4Header", "AchievementsGhosts5");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhosts100", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhosts50 && GameManager.Statistics.CaughtGhosts >= 50)
            {
                GameManager.Statistics.AchievementGhosts50 = true;
                Show("AchievementsGhosts4Header", "AchievementsGhosts4");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhosts50", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhosts20 && GameManager.Statistics.CaughtGhosts >= 20)
            {
                GameManager.Statistics.AchievementGhosts20 = true;
                Show("AchievementsGhosts3Header", "AchievementsGhosts3");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhosts20", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhosts10 && GameManager.Statistics.CaughtGhosts >= 10)
            {
                GameManager.Statistics.AchievementGhosts10 = true;
                Show("AchievementsGhosts2Header", "AchievementsGhosts2");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhosts10", true);
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementGhosts5 && GameManager.Statistics.CaughtGhosts >= 5)
            {
                GameManager.Statistics.AchievementGhosts5 = true;
                Show("AchievementsGhosts1Header", "AchievementsGhosts1");
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementGhosts5", true);
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awards without testing AchievementTutorial first, so every call repeats the popup, the
        /// save write and the AchievementsEarned increment; how often it runs depends on the
        /// callers.
        /// </summary>
        public void Tutorial1Done()
        {
            GameManager.Statistics.AchievementTutorial = true;
            Show("AchievementsTutorial1Header", "AchievementsTutorial1");
            GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTutorial", true);
            AchievementEarned();
        }

        /// <summary>
        /// Handles one hire. It raises the hire counter, gathers the current hunters, checks the
        /// team achievements in a fixed order and, only if none of them was awarded, checks the
        /// hire-count tiers.
        /// </summary>
        public void HiredHunter()
        {
            // Incremented before the checks, so the hire-count tiers below compare against a total
            // that includes this hire.
            GameManager.Statistics.HiredHunter++;

            // Gathers hunters from car seats and then from the roster. Entries with null values,
            // or with items that are not HunterItem, are skipped. The list is not de-duplicated,
            // so a hunter reachable from both collections appears twice and counts twice below.
            var hunters = new List<Management.Hunter>();
            foreach (var entry in GameManager.CarSeats.Contents.Where(entry => entry.Value != null))
            {
                var item = entry.Value as HunterItem;
                if (item == null)
                    continue;

                var hunter = item.ReferencedHunter;
                hunters.Add(hunter);
            }

            foreach (var entry in GameManager.Roster.Contents.Where(entry => entry.Value != null))
            {
                var item = entry.Value as HunterItem;
                if (item == null)
                    continue;

                var hunter = item.ReferencedHunter;
                hunters.Add(hunter);
            }


            // Each team check counts hunters whose Profile.PortraitIndex is in that team's set.
            // Matching is per hunter, so two hunters sharing one index both count. Teams whose
            // flag is already set are skipped entirely.
            if (!GameManager.Statistics.AchievementTeamSelnotor)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 96 ||
                                                h.Profile.PortraitIndex == 11 ||
                                                h.Profile.PortraitIndex == 3 ||
                                                h.Profile.PortraitIndex == 12 ||
                                                h.Profile.PortraitIndex == 91).ToList().Count;
                // Needs three holders among the five listed indexes, for example hunters with
                // indexes 3, 11 and 96 together.
                if (count >= 3)
                {
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamSelnotor", true);
                    GameManager.Statistics.AchievementTeamSelnotor = true;
                    Show("AchievementsTeamSelnotorHeader", "AchievementsTeamSelnotor");
                    AchievementEarned();
                    // Returning here limits each hire to one team award. If this hire also brought
                    // HiredHunter to 5, that tier is checked only on a later hire that reaches the
                    // final chain.
                    return;
                }
            }

            if (!GameManager.Statistics.AchievementTeamASH)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 4 ||
                                                h.Profile.PortraitIndex == 92 ||
                                                h.Profile.PortraitIndex == 13 ||
                                                h.Profile.PortraitIndex == 10).ToList().Count;
                if (count >= 3)
                {
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamASH", true);
                    GameManager.Statistics.AchievementTeamASH = true;
                    Show("AchievementsTeamASHHeader", "AchievementsTeamASH");
                    AchievementEarned();
                    return;
                }
            }

            // This team and the next need only two matching hunters, one for each listed index
            // unless indexes repeat.
            if (!GameManager.Statistics.AchievementTeamPixelmacher)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 93 ||
                                                h.Profile.PortraitIndex == 29).ToList().Count;
                if (count >= 2)
                {
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamPixelmacher", true);
                    GameManager.Statistics.AchievementTeamPixelmacher = true;
                    Show("AchievementsTeamPixelmacherHeader", "AchievementsTeamPixelmacher");
                    AchievementEarned();
                    return;
                }
            }

            if (!GameManager.Statistics.AchievementTeamSpieleTipps)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 28 ||
                                                h.Profile.PortraitIndex == 153).ToList().Count;
                if (count >= 2)
                {
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamSpieleTipps", true);
                    GameManager.Statistics.AchievementTeamSpieleTipps = true;
                    Show("AchievementsTeamSpieleTippsHeader", "AchievementsTeamSpieleTipps");
                    AchievementEarned();
                    return;
                }
            }

            if (!GameManager.Statistics.AchievementTeamMicrosoft)
            {
                // All three listed indexes must be present, or one index must be shared by several
                // hunters, to reach three.
                var count = hunters.Where(h => h.Profile.PortraitIndex == 101 ||
                                                h.Profile.PortraitIndex == 102 ||
                                                h.Profile.PortraitIndex == 113).ToList().Count;
                if (count >= 3)
                {
                    GameManager.Statistics.AchievementTeamMicrosoft = true;
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamMicrosoft", true);
                    Show("AchievementsTeamMicrosoftHeader", "AchievementsTeamMicrosoft");
                    AchievementEarned();
                    return;
                }
            }

            // Three indexes are listed, but any two matching hunters are enough.
            if (!GameManager.Statistics.AchievementTeamGamersglobal)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 8 ||
                                                h.Profile.PortraitIndex == 80 ||
                                                h.Profile.PortraitIndex == 26).ToList().Count;
                if (count >= 2)
                {
                    GameManager.Statistics.AchievementTeamGamersglobal = true;
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamGamersglobal", true);
                    Show("AchievementsTeamGamersglobalHeader", "AchievementsTeamGamersglobal");
                    AchievementEarned();
                    return;
                }
            }

            if (!GameManager.Statistics.AchievementTeamSound)
            {
                var count = hunters.Where(h => h.Profile.PortraitIndex == 89 ||
                                                h.Profile.PortraitIndex == 97).ToList().Count;
                if (count >= 2)
                {
                    GameManager.Statistics.AchievementTeamSound = true;
                    GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTeamSound", true);
                    Show("AchievementsTeamSoundHeader", "AchievementsTeamSound");
                    AchievementEarned();
                    return;
                }
            }

            // Hire-count tiers are tested highest first with else-if, so one tier per call. If 15
            // hires are reached with no tier earned, tier 2 is awarded now and tier 1 on a later
            // hire that reaches this chain.
            if (!GameManager.Statistics.AchievementHunter3 && GameManager.Statistics.HiredHunter >= 30)
            {
                GameManager.Statistics.AchievementHunter3 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunter3", true);
                Show("AchievementsHunter3Header", "AchievementsHunter3");
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementHunter2 && GameManager.Statistics.HiredHunter >= 15)
            {
                GameManager.Statistics.AchievementHunter2 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunter2", true);
                Show("AchievementsHunter2Header", "AchievementsHunter2");
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementHunter1 && GameManager.Statistics.HiredHunter >= 5)
            {
                GameManager.Statistics.AchievementHunter1 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunter1", true);
                Show("AchievementsHunter1Header", "AchievementsHunter1");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Handles one firing. The counter is raised first, so the tenth firing meets the &gt;= 10
        /// test in the same call.
        /// </summary>
        public void FiredHunter()
        {
            GameManager.Statistics.FiredHunter++;

            // Tier 2 is tested first. The tier 1 branch has no count threshold, so the first
            // firing always earns it. If a save reaches 10 firings with neither tier earned, tier
            // 2 is awarded now and tier 1 on the next firing.
            if (!GameManager.Statistics.AchievementHunterFired2 && GameManager.Statistics.FiredHunter >= 10)
            {
                GameManager.Statistics.AchievementHunterFired2 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunterFired2", true);
                Show("AchievementsHunterFired2Header", "AchievementsHunterFired2");
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementHunterFired1)
            {
                GameManager.Statistics.AchievementHunterFired1 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunterFired1", true);
                Show("AchievementsHunterFired1Header", "AchievementsHunterFired1");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Called after every award in this class, including its own collector awards, so
        /// AchievementsEarned also counts collector achievements. It raises the count, plays the
        /// achievement sound in the Effects group, then tests collector tiers highest first.
        /// </summary>
        public void AchievementEarned()
        {
            GameManager.Statistics.AchievementsEarned++;

            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.Achievement, SoundGroup.Effects);

            if (!GameManager.Statistics.AchievementCollector4 && GameManager.Statistics.AchievementsEarned >= 50)
            {
                GameManager.Statistics.AchievementCollector4 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCollector4", true);
                Show("AchievementsCollector4Header", "AchievementsCollector4");
                // The recursion is bounded because the flag is set before the call, so the nested
                // call can only award a lower tier that is still unset, at most four levels deep.
                // When the count goes from 4 to 5, Collector1 is set, the nested call raises the
                // count to 6 and finds no tier left.
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementCollector3 && GameManager.Statistics.AchievementsEarned >= 30)
            {
                GameManager.Statistics.AchievementCollector3 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCollector3", true);
                Show("AchievementsCollector3Header", "AchievementsCollector3");
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementCollector2 && GameManager.Statistics.AchievementsEarned >= 15)
            {
                GameManager.Statistics.AchievementCollector2 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCollector2", true);
                Show("AchievementsCollector2Header", "AchievementsCollector2");
                AchievementEarned();
            }
            else if (!GameManager.Statistics.AchievementCollector1 && GameManager.Statistics.AchievementsEarned >= 5)
            {
                GameManager.Statistics.AchievementCollector1 = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCollector1", true);
                Show("AchievementsCollector1Header", "AchievementsCollector1");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Guarded by its own flag, so only the first call awards; later calls do nothing, not even
        /// the sound.
        /// </summary>
        public void AchievementSwiftly()
        {
            if (!GameManager.Statistics.AchievementSwiftly)
            {
                GameManager.Statistics.AchievementSwiftly = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementSwiftly", true);
                Show("AchievementsSwiftlyHeader", "AchievementsSwiftly");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Counts the win in both mission counters on every call, including level 37; only the
        /// animal checks are skipped on that level.
        /// </summary>
        public void MissionWon(List<BasicAnimal> animals)
        {
            GameManager.Statistics.MissionsWon++;
            GameManager.Statistics.MissionsWonThisPhase++;

            if (GameManager.Level.LevelID != 37)
            {
                if (!GameManager.Statistics.AchievementCat)
                {
                    // The animals list must not be null on any other level, since LINQ Any throws
                    // on a null source. The Cat and Dog checks are independent, so one win with
                    // both animal types awards both.
                    if (animals.Any(animal => animal.Profile.animalType == AnimalType.Cat))
                    {
                        GameManager.Statistics.AchievementCat = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCat", true);
                        Show("AchievementsCatHeader", "AchievementsCat");
                        AchievementEarned();
                    }
                }

                if (!GameManager.Statistics.AchievementDog)
                {
                    if (animals.Any(animal => animal.Profile.animalType == AnimalType.Dog))
                    {
                        GameManager.Statistics.AchievementDog = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementDog", true);
                        Show("AchievementsDogHeader", "AchievementsDog");
                        AchievementEarned();
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by AchievementRenderman, so it awards once however often it is called.
        /// </summary>
        public void Renderman()
        {
            if (!GameManager.Statistics.AchievementRenderman)
            {
                GameManager.Statistics.AchievementRenderman = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementRenderman", true);
                Show("AchievementsRendermanHeader", "AchievementsRenderman");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awards the AchievementLondon entry, guarded by that same flag, so it fires once.
        /// </summary>
        public void Trex()
        {
            if (!GameManager.Statistics.AchievementLondon)
            {
                GameManager.Statistics.AchievementLondon = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementLondon", true);
                Show("AchievementsLondonHeader", "AchievementsLondon");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Guarded by its flag; the condition that earns it is decided by the caller.
        /// </summary>
        public void AchievementCombination()
        {
            if (!GameManager.Statistics.AchievementCombination)
            {
                GameManager.Statistics.AchievementCombination = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementCombination", true);
                Show("AchievementsCombinationHeader", "AchievementsCombination");
                AchievementEarned();
            }
        }

        /// <summary>
        /// The balance is passed in rather than read here. The threshold is inclusive: exactly
        /// 100000 qualifies and 99999 does not. Below the threshold nothing happens and nothing is
        /// recorded for later.
        /// </summary>
        public void AchievementMoney(int balance)
        {
            if (!GameManager.Statistics.AchievementMoney && balance >= 100000)
            {
                GameManager.Statistics.AchievementMoney = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementMoney", true);
                Show("AchievementsMoneyHeader", "AchievementsMoney");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awarded once; the caller decides what counts as a mass of ghosts, and this method only
        /// guards against repeats.
        /// </summary>
        public void AchievementMassGhosts()
        {
            if (!GameManager.Statistics.AchievementMassGhosts)
            {
                GameManager.Statistics.AchievementMassGhosts = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementMassGhosts", true);
                Show("AchievementsMassGhostsHeader", "AchievementsMassGhosts");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awarded once behind its flag; no hunter data is read here.
        /// </summary>
        public void AchievementHunterLevel()
        {
            if (!GameManager.Statistics.AchievementHunterLevel)
            {
                GameManager.Statistics.AchievementHunterLevel = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHunterLevel", true);
                Show("AchievementsHunterLevelHeader", "AchievementsHunterLevel");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Maps CurrentHQID 1 to the HQ2 achievement and 2 to HQ3. Any other ID awards nothing, and
        /// each HQ achievement is guarded by its own flag.
        /// </summary>
        public void AchievementHQ()
        {
            switch (GameManager.CurrentHQID)
            {
                case 1:
                    if (!GameManager.Statistics.AchievementHQ2)
                    {
                        GameManager.Statistics.AchievementHQ2 = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHQ2", true);
                        Show("AchievementsHQ2Header", "AchievementsHQ2");
                        AchievementEarned();
                    }
                    break;

                case 2:
                    if (!GameManager.Statistics.AchievementHQ3)
                    {
                        GameManager.Statistics.AchievementHQ3 = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHQ3", true);
                        Show("AchievementsHQ3Header", "AchievementsHQ3");
                        AchievementEarned();
                    }
                    break;

                default:
                    // do nothing
                    break;
            }
        }

        /// <summary>
        /// Awarded once behind its flag.
        /// </summary>
        public void AchievementMonk()
        {
            if (!GameManager.Statistics.AchievementMonk)
            {
                GameManager.Statistics.AchievementMonk = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementMonk", true);
                Show("AchievementsMonkHeader", "AchievementsMonk");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awarded once behind its flag, under the key strings shown.
        /// </summary>
        public void AchievementHubschrauber()
        {
            if (!GameManager.Statistics.AchievementHubschrauber)
            {
                GameManager.Statistics.AchievementHubschrauber = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHubschrauber", true);
                Show("AchievementHubschrauberHeader", "AchievementHubschrauber");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Marks the given setting as visited, then awards once all six setting flags are true.
        /// Matching is exact and case-sensitive. "Subway" and "Tube" set the same flag, and an
        /// unknown string changes nothing but still runs the final check.
        /// </summary>
        public void AchievementEnvironment(string setting)
        {
            switch (setting)
            {
                case "House":
                    GameManager.Statistics.EnvironmentSettingHouse = true;
                    break;

                case "Office":
                    GameManager.Statistics.EnvironmentSettingOffice = true;
                    break;

                case "Subway":
                    GameManager.Statistics.EnvironmentSettingSubway = true;
                    break;

                case "Tube":
                    GameManager.Statistics.EnvironmentSettingSubway = true;
                    break;

                case "Restaurant":
                    GameManager.Statistics.EnvironmentSettingRestaurant = true;
                    break;

                case "Park":
                    GameManager.Statistics.EnvironmentSettingPark = true;
                    break;

                case "Graveyard":
                    GameManager.Statistics.EnvironmentSettingGraveyard = true;
                    break;
                
                default:
                    // do nothing
                    break;
            }

            // Evaluated on every call, so the award fires on the call that sets the last missing
            // flag. After House, Office, Subway, Restaurant and Park have been visited, a
            // "Graveyard" call completes the set and awards.
            if (!GameManager.Statistics.AchievementEnvironment &&
                GameManager.Statistics.EnvironmentSettingHouse &&
                GameManager.Statistics.EnvironmentSettingOffice &&
                GameManager.Statistics.EnvironmentSettingSubway &&
                GameManager.Statistics.EnvironmentSettingRestaurant &&
                GameManager.Statistics.EnvironmentSettingPark &&
                GameManager.Statistics.EnvironmentSettingGraveyard)
            {
                GameManager.Statistics.AchievementEnvironment = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementEnvironment", true);
                Show("AchievementEnvironmentHeader", "AchievementEnvironment");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Awards without a prior flag test, so every call repeats the popup, the save write and
        /// the AchievementsEarned increment, which also advances collector tiers.
        /// </summary>
        public void AchievementDarkness()
        {
            GameManager.Statistics.AchievementDarkness = true;
            GameManager.Savegames.SetGlobalSingleton<bool>("AchievementDarkness", true);
            Show("AchievementDarknessHeader", "AchievementDarkness");
            AchievementEarned();
        }

        /// <summary>
        /// Like AchievementDarkness, this has no guard, so every call awards again and adds to
        /// AchievementsEarned.
        /// </summary>
        public void AchievementHealer()
        {
            GameManager.Statistics.AchievementHealer = true;
            GameManager.Savegames.SetGlobalSingleton<bool>("AchievementHealer", true);
            Show("AchievementHealerHeader", "AchievementHealer");
            AchievementEarned();
        }

        /// <summary>
        /// Unguarded as well, so each call counts as another earned achievement.
        /// </summary>
        public void AchievementSensor()
        {
            GameManager.Statistics.AchievementSensor = true;
            GameManager.Savegames.SetGlobalSingleton<bool>("AchievementSensor", true);
            Show("AchievementSensorHeader", "AchievementSensor");
            AchievementEarned();
        }

        /// <summary>
        /// Unguarded as well; repeated calls each show the popup and raise AchievementsEarned.
        /// </summary>
        public void AchievementWomen()
        {
            GameManager.Statistics.AchievementWomen = true;
            GameManager.Savegames.SetGlobalSingleton<bool>("AchievementWomen", true);
            Show("AchievementWomenHeader", "AchievementWomen");
            AchievementEarned();
        }

        /// <summary>
        /// Guarded by its flag, so only the first call shows and counts.
        /// </summary>
        public void AchievementExplorer()
        {
            if (!GameManager.Statistics.AchievementExplorer)
            {
                GameManager.Statistics.AchievementExplorer = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementExplorer", true);
                Show("AchievementExplorerHeader", "AchievementExplorer");
                AchievementEarned();
            }
        }

        /// <summary>
        /// Guarded by its flag, so only the first call shows and counts.
        /// </summary>
        public void AchievementTrain()
        {
            if (!GameManager.Statistics.AchievementTrain)
            {
                GameManager.Statistics.AchievementTrain = true;
                GameManager.Savegames.SetGlobalSingleton<bool>("AchievementTrain", true);
                Show("AchievementTrainHeader", "AchievementTrain");
                AchievementEarned();
            }
        }

        /// <summary>
        /// appearanceLevel 1 to 3 selects the tier, and any other value does nothing. The tiers are
        /// independent, so level 3 can be earned before level 1, and each is guarded by its own
        /// flag.
        /// </summary>
        public void AchievementPacifist(int appearanceLevel)
        {
            switch (appearanceLevel)
            {
                case 1:
                    if (!GameManager.Statistics.AchievementPacifist1)
                    {
                        GameManager.Statistics.AchievementPacifist1 = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementPacifist1", true);
                        Show("AchievementPacifist1Header", "AchievementPacifist1");
                        AchievementEarned();
                    }
                    break;

                case 2:
                    if (!GameManager.Statistics.AchievementPacifist2)
                    {
                        GameManager.Statistics.AchievementPacifist2 = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementPacifist2", true);
                        Show("AchievementPacifist2Header", "AchievementPacifist2");
                        AchievementEarned();
                    }
                    break;

                case 3:
                    if (!GameManager.Statistics.AchievementPacifist3)
                    {
                        GameManager.Statistics.AchievementPacifist3 = true;
                        GameManager.Savegames.SetGlobalSingleton<bool>("AchievementPacifist3", true);
                        Show("AchievementPacifist3Header", "AchievementPacifist3");
                        AchievementEarned();
                    }
                    break;

                default:
                    // do nothing
                    break;
            }
        }

        #endregion

    }
}
