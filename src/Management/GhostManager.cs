/*
 * Keeps three inspector-set city lists of ghost objects and serves the one for
 * GameManager.CurrentCity. The queries filter that list by active state and by level setting. The
 * component registers itself as GameManager.GhostManager in Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvetra.Helper;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
   public class GhostManager : MonoBehaviour
   {
      public List<GameObject> London;
      public List<GameObject> SanFrancisco;
      public List<GameObject> Cologne;
      // Use this for initialization
      void Start()
      {
         GameManager.GhostManager = this;
      }

      public List<GameObject> GetCurrent()
      {
         switch (GameManager.CurrentCity)
         {
            case GameManager.City.London:
               return London;
            case GameManager.City.Cologne:
               return Cologne;
            case GameManager.City.SanFrancisco:
               return SanFrancisco;
            default:
               // Any city other than these three throws.
               throw new ArgumentOutOfRangeException("city");
         }
      }

      public List<GameObject> GetActiveGhosts()
      {
         var collection = GetCurrent();

         var activeGhosts = collection.Where(g => g.activeInHierarchy).ToList();

         return activeGhosts;
      }

      /// <summary>
      /// Keeps active objects that have a LoadLevel component with a non-empty LevelSetting other
      /// than exactly Boss; the comparison is case-sensitive.
      /// </summary>
      public List<GameObject> GetStealableGhosts()
      {
         var collection = GetCurrent();
         var ghosts = new List<GameObject>();

         foreach (var ghost in collection)
         {
            if (!ghost.activeInHierarchy)
               continue;

            if (ghost.GetComponent<LoadLevel>() == null)
               continue;

            if (String.IsNullOrEmpty(ghost.GetComponent<LoadLevel>().LevelSetting))
               continue;

            if (ghost.GetComponent<LoadLevel>().LevelSetting.Equals("Boss"))
               continue;

            ghosts.Add(ghost);
         }

         return ghosts;
      }

      public GameObject GetFreeMarker()
      {
         var collection = GetCurrent();

         // ToList builds a new list, so the shuffle reorders only this copy. If no object is
         // inactive, collection[0] throws ArgumentOutOfRangeException.
         collection = collection.Where(g => !g.activeInHierarchy).ToList();
         Collections.Shuffle(collection);
         return collection[0];
      }
   }

}
