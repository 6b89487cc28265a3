/*
 * Holds one array of objective slots per city and resolves slot indices against whichever city
 * GameManager.CurrentCity names. GetByID and GetAllLower both index into the current city's array,
 * so an id outside that array throws IndexOutOfRangeException, and an unlisted city throws
 * ArgumentOutOfRangeException. Reset hides the slots of all three cities, whatever the current
 * city is.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using System.Collections.Generic;

namespace Selnotor.Ghostcontrol.Interface {
    public class Objectives : MonoBehaviour
    {
        #region Fields

        public ObjectiveSlot[] London;
        public ObjectiveSlot[] Cologne;
        public ObjectiveSlot[] SanFrancisco;

        #endregion

        #region Methods

        public ObjectiveSlot GetByID(int id)
        {
            switch (GameManager.CurrentCity)
            {
                case GameManager.City.London:
                    return London[id];
                case GameManager.City.Cologne:
                    return Cologne[id];
                case GameManager.City.SanFrancisco:
                    return SanFrancisco[id];
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns slots 0 to id-1 in order. For example, id 3 yields slots 0, 1 and 2, and an id
        /// of 0 or less yields an empty array.
        /// </summary>
        public ObjectiveSlot[] GetAllLower(int id)
        {
            List<ObjectiveSlot> slotList = new List<ObjectiveSlot>();
            for (int i = 0; i < id; i++)
            {
                slotList.Add(GetByID(i));
            }

            return slotList.ToArray();
        }

        public void Reset()
        {
            foreach (var slot in London)
            {
                slot.Hide();
            }

            foreach (var slot in Cologne)
            {
                slot.Hide();
            }

            foreach (var slot in SanFrancisco)
            {
                slot.Hide();
            }
        }
        #endregion
    }
}
