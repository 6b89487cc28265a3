using System.Collections.Generic;
using Selnotor.Ghostcontrol.GameMechanics;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
   /// <summary>
   /// A mission marker on the city map: a click sends the team there, on arrival the battle starts in a level of its setting.
   /// </summary>
   public class LoadLevel : Interface.MapMarker
   {
      //The level that is loaded when UseFixedID is set (the boss levels).
      public int LevelID;
      public bool UseFixedID;

      //The setting of the level, e.g. "House"; any setting if empty.
      public string LevelSetting;

      //Hours until the ghost disappears; int.MaxValue stays.
      public int Lifetime;

      private void OnEnable()
      {
         GameManager.GameTimeSimulator.OnNextHour += OnNextHour;
      }

      private void OnDisable()
      {
         GameManager.GameTimeSimulator.OnNextHour -= OnNextHour;
      }

      /// <summary>
      /// This runs once per game hour while the marker is enabled. OnEnable and OnDisable keep the
      /// subscription paired.
      /// </summary>
      private void OnNextHour()
      {
         if (Lifetime == int.MaxValue)
            return;

         // Lifetime keeps dropping below zero while the team drives here. The marker is hidden on
         // the first hour after that trip ends.
         Lifetime--;

         // the ghost doesn't leave while the team is on its way
         if (Lifetime <= 0 && !(GameManager.ContainsState(GameManager.GameState.Driving) && GameManager.CityPathfinding.Target == gameObject))
            gameObject.SetActive(false);
      }

      protected override void Arrived()
      {
         GameManager.BattleManager.LastGhostMarker = gameObject;
         GameManager.AchievementController.AchievementEnvironment(LevelSetting);
         // The previous battle is cleaned up before the new level is loaded.
         GameManager.BattleManager.CleanUp();
         GameManager.BattleManager.LoadLevelByID(ChooseLevel());
      }

      private int ChooseLevel()
      {
         if (UseFixedID)
            return LevelID;

         List<string> settings = string.IsNullOrEmpty(LevelSetting) ? Level.GetAllSettings() : new List<string> { LevelSetting };
         List<int> levels = Level.GetLevelForSettings(settings);
         // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
         // drawn, and the list must not be empty.
         return levels[Random.Range(0, levels.Count)];
      }
   }
}
