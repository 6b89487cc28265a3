/*
 * Holds a player's progress counters, tutorial flags, environment flags and achievement flags as
 * public fields, along with the list of ghost types met so far. The encounter list round-trips
 * through a comma-separated string of enum names, built by GetEncounterSaveString and read back by
 * SetEncounters. Reset returns most counters and flags to their starting values. It leaves the
 * achievement flags, the encounter list and StartupCameraZoomFactor untouched.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// No field is validated or bounded, so any value written is kept as is.
    /// </summary>
    public class Statistics
    {
        public int MoneyCollected = 0;
        /// <summary>
        /// Backing store for the MissionsCompleted property.
        /// </summary>
        private int _MissionsCompleted;
        public int MissionsLost = 0;
        public int MissionsWon = 0;
        /// <summary>
        /// Counted separately from MissionsWon, and Reset sets both to 0.
        /// </summary>
        public int MissionsWonThisPhase = 0;
        public int CaughtGhosts = 0;
        public bool TutorialPanic = false;
        public bool TutorialFlee = false;
        public bool TutorialFlee2 = false;
        public bool TutorialAllHunterPanicked = false;
        public bool TutorialAllHunterInsane = false;
        /// <summary>
        /// Tutorial progress for the car store is kept as an integer state rather than a flag, and
        /// Reset sets it back to 0.
        /// </summary>
        public int TutorialCarstoreState = 0;
        public bool TutorialCar = false;
        public bool TutorialEcto = false;
        public bool TutorialGuard = false;
        public bool TutorialWeaponStore = false;
        public bool TutorialEquipmentStore = false;
        public bool TutorialDesk = false;
        public bool TutorialSensor = false;
        public bool TutorialImmun = false;
        public bool TutorialTrapFull = false;
        public bool TutorialTrapPlaced = false;
        /// <summary>
        /// Reset does not touch this value.
        /// </summary>
        public float StartupCameraZoomFactor = 0;
        public int HiredHunter = 0;
        public int FiredHunter = 0;

        public bool EnvironmentSettingHouse = false;
        public bool EnvironmentSettingOffice = false;
        public bool EnvironmentSettingSubway = false;
        public bool EnvironmentSettingPark = false;
        public bool EnvironmentSettingGraveyard = false;
        public bool EnvironmentSettingRestaurant = false;

        public int MissionsCompletedWithoutHealing = 0;

        //Achievements
        public bool AchievementGhosts20 = false;
        /// <summary>
        /// Reset leaves every achievement flag as it is, although it sets the AchievementsEarned
        /// count to 0.
        /// </summary>
        public bool AchievementGhosts50 = false;
        public bool AchievementGhosts100 = false;
        public bool AchievementHunter1 = false;
        public bool AchievementHunter2 = false;
        public bool AchievementHunter3 = false;
        public bool AchievementHunterFired1 = false;
        public bool AchievementHunterFired2 = false;
        public bool AchievementTeamSelnotor = false;
        public bool AchievementTeamASH = false;
        public bool AchievementTeamPixelmacher = false;
        public bool AchievementTeamSpieleTipps = false;
        public bool AchievementTeamMicrosoft = false;
        public bool AchievementTeamGamersglobal = false;
        public bool AchievementTeamSound = false;
        public bool AchievementCat = false;
        public bool AchievementDog = false;
        /// <summary>
        /// Stored separately from the achievement flags, so it is not derived from them.
        /// </summary>
        public int AchievementsEarned = 0;
        public bool AchievementCollector1 = false;
        public bool AchievementCollector2 = false;
        public bool AchievementCollector3 = false;
        public bool AchievementCollector4 = false;
        public bool AchievementSwiftly = false;
        public bool AchievementRenderman = false;
        public bool AchievementLondon = false;
        public bool AchievementCombination = false;
        public bool AchievementMoney = false;
        public bool AchievementMassGhosts = false;
        public bool AchievementHunterLevel = false;
        public bool AchievementHQ2 = false;
        public bool AchievementHQ3 = false;
        public bool AchievementGhosts5 = false;
        public bool AchievementGhosts10 = false;
        public bool AchievementMonk = false;
        public bool AchievementHubschrauber = false;
        public bool AchievementEnvironment = false;
        public bool AchievementGhostsCaught1 = false;
        public bool AchievementGhostsCaught2 = false;
        public bool AchievementGhostsCaught3 = false;
        public bool AchievementGhostsCaught4 = false;
        public bool AchievementDarkness = false;
        public bool AchievementHealer = false;
        public bool AchievementSensor = false;
        public bool AchievementWomen = false;
        public bool AchievementExplorer = false;
        public bool AchievementTrain = false;
        public bool AchievementPacifist1 = false;
        public bool AchievementPacifist2 = false;
        public bool AchievementPacifist3 = false;
        public bool AchievementTutorial = false;

        /// <summary>
        /// Starts as true on a new instance, but Reset sets it to false rather than back to true.
        /// </summary>
        public bool FirstVisitHQ = true;
        /// <summary>
        /// Duplicates are allowed, and SetEncounters restores them from the string if the string
        /// repeats a name.
        /// </summary>
        public List<GhostType> EncounteredGhostTypes = new List<GhostType>(); 

        /// <summary>
        /// Wraps the backing field with no extra logic, and Reset writes through it.
        /// </summary>
        public int MissionsCompleted
        {
            get { return _MissionsCompleted; }
            set { _MissionsCompleted = value; }
        }

        public string GetEncounterSaveString()
        {
            // A list holding two types gives their enum names joined as "A,B", and an empty list
            // gives an empty string.
            return String.Join(",", EncounteredGhostTypes.Select(g => g.ToString()).ToArray());
        }

        public void SetEncounters(string getString)
        {
            // Clearing first makes the list mirror the string exactly instead of adding to earlier
            // entries.
            EncounteredGhostTypes.Clear();
            // A null argument throws NullReferenceException here. An empty string splits into a
            // single empty entry, which the check below skips, leaving the list empty.
            var ghostCount = getString.Split(',');
            if (ghostCount != null && ghostCount.Count() > 0)
            {
                foreach (var enc in ghostCount)
                {
                    // Skips empty and single-space entries, such as those from "A,,B" or a
                    // trailing comma. Any other text must parse as a GhostType, or Enum.Parse
                    // throws ArgumentException and the list keeps only the entries parsed before
                    // it.
                    if (!enc.Equals(" ") && !enc.Equals(string.Empty))
                    {
                        EncounteredGhostTypes.Add((GhostType)Enum.Parse(typeof(GhostType), enc));
                    }
                }
            }
        }

        public void Reset()
        {
            // Marks the HQ as already visited instead of restoring the initial true.
            FirstVisitHQ = false;
            MoneyCollected = 0;
            MissionsCompleted = 0;
            MissionsLost = 0;
            MissionsWon = 0;
            CaughtGhosts = 0;
            MissionsWonThisPhase = 0;
            TutorialPanic = false;
            TutorialFlee = false;
            TutorialFlee2 = false;
            TutorialAllHunterPanicked = false;
            TutorialAllHunterInsane = false;
            TutorialSensor = false;
            TutorialImmun = false;
            TutorialTrapFull = false;
            TutorialTrapPlaced = false;
            TutorialGuard = false;
            TutorialWeaponStore = false;
            TutorialEquipmentStore = false;
            TutorialDesk = false;
            TutorialCarstoreState = 0;
            TutorialCar = false;
            TutorialEcto = false;
            EnvironmentSettingHouse = false;
            EnvironmentSettingOffice = false;
            EnvironmentSettingSubway = false;
            EnvironmentSettingPark = false;
            EnvironmentSettingGraveyard = false;
            EnvironmentSettingRestaurant = false;
            MissionsCompletedWithoutHealing = 0;
            HiredHunter = 0;
            FiredHunter = 0;
            AchievementsEarned = 0;
        }
    }
}
