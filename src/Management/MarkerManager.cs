/*
 * Groups the scene marker objects of one city in a serializable CityMarker, so each city's set can
 * be assigned in the Unity inspector. MarkerManager hands back the set for
 * GameManager.CurrentCity.
 */
#region

using System;
using UnityEngine;

#endregion

namespace Selnotor.Ghostcontrol.Management
{
    [Serializable]
    public class CityMarker
    {
        public GameObject[] HQs;
        public GameObject[] PurchaseHQs;
        public GameObject[] EquipStores;
        public GameObject[] CarStores;
        public GameObject[] GasStations;
        public GameObject Team;
        public GameObject Hospital;
        public GameObject BossMarker1;
        public GameObject BossMarker2;

        public GameObject TutorialGhost;
    }

    public class MarkerManager : MonoBehaviour
    {
        public CityMarker London;
        public CityMarker Cologne;
        public CityMarker SanFrancisco;

        /// <summary>
        /// Any City value other than London, Cologne or SanFrancisco throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public CityMarker GetMarker()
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
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
