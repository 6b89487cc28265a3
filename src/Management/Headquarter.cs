/*
 * Models a headquarter with base storage and ghost capacities, upgrade limits and bought counts,
 * price, rent and stored ectoplasm. LoadAll builds one instance per row of the Headquarter table;
 * bought counts and stored ectoplasm are not read there and start at zero. Capacities grow
 * linearly with bought upgrades, and incoming ectoplasm is capped at the ghost capacity.
 */
using System;
using System.Collections.Generic;

using Garvetra.Helper;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class Headquarter
    {
        public enum Storage
        {
            Main,

            Ghosts
        }

        private const int SLOTS_PER_UPGRADE = 12;
        private const int GHOSTS_PER_UPGRADE = 50;

        public int ID;

        public int MaximumCarClass;

        public int BasicStorageSlots;

        public string Name;

        public int BasicGhostSlots;

        public int MaxStorageUpgrades;
        public int MaxGhostsUpgrades;

        // Bought storages resp. how many upgrades were bought
        public int StorageUpgradesBought;
        public int GhostUpgradesBought;

        public int Price;

        public int Rent;

        public int StoredEctoplasma;

        public int StorageSlots
        {
            get
            {
                // Each storage upgrade adds 12 slots, so a base of 24 with 2 upgrades gives 48.
                return BasicStorageSlots + StorageUpgradesBought*SLOTS_PER_UPGRADE;
            }
        }

        public int GhostSlots
        {
            get
            {
                // Each ghost upgrade adds 50, so a base of 100 with 1 upgrade gives 150.
                return BasicGhostSlots + GhostUpgradesBought*GHOSTS_PER_UPGRADE;
            }
        }


        public static List<Headquarter> LoadAll()
        {
            var table = GameManager.GameDb.QueryGeneric("SELECT * FROM Headquarter");
            var headquarters = new List<Headquarter>();
            foreach (var row in table.rows)
            {
                var hq = new Headquarter();
                hq.ID = row.Get<int>("ID");
                hq.Name = row.Get<string>("Name");
                hq.MaximumCarClass = row.Get<int>("MaximumCarClass");
                hq.BasicStorageSlots = row.Get<int>("BasicStorageSlots");
                hq.BasicGhostSlots = row.Get<int>("BasicGhostSlots");
                hq.MaxStorageUpgrades = row.Get<int>("MaxStorageUpgrades");
                hq.MaxGhostsUpgrades = row.Get<int>("MaxGhostsUpgrades");
                hq.Rent = row.Get<int>("Rent");
                hq.Price = row.Get<int>("Price");
                headquarters.Add(hq);
            }

            return headquarters;
        }

        /// <summary>
        /// True while the bought count is below the limit for that storage; an undefined Storage
        /// value throws.
        /// </summary>
        public bool CanExtendStorage(Storage storage)
        {
            switch (storage)
            {
                case Storage.Main:
                    return MaxStorageUpgrades > StorageUpgradesBought;
                case Storage.Ghosts:
                    return MaxGhostsUpgrades > GhostUpgradesBought;
                default:
                    throw new ArgumentOutOfRangeException("storage");
            }
        }

        public void GainEctoplasma(int amount)
        {
            StoredEctoplasma += amount;
            // Overflow is discarded: with a capacity of 150, adding 30 to 140 stores 150 and logs
            // a red localized warning.
            if (StoredEctoplasma > GhostSlots)
            {
                StoredEctoplasma = GhostSlots;
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogEctofull"), Color.red);
            }
        }
    }
}
