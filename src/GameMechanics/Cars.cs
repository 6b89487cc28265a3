/*
 * Builds each car's fixed stats from its row in the Cars table and keeps that car's changing
 * state, such as fuel and nitro. Cars loads the whole table by counting rows and building cars
 * with ids 1 through that count, then looks them up by id or localized name. Setting CurrentFuel
 * also updates the main GUI fuel bar. The upgrade checks read the shared car inventory, not
 * anything stored on the car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class CarStats
    {
        public int ID;
        public string Name;
        public GameManager.GamePhase Phase;
        public int Seats;
        public int Slots;
        public int Speed;
        public int FuelCapacity;
        public float Mileage;
        public int Costs;
        public bool IsFlying;
        public string Prefix;
        public string NightPrefix;
        public GameManager.GamePhase GamePhase;
        public string MenuSpriteName;
    }

    public class Car
    {
        public readonly CarStats Stats;

        public Car(int id)
        {
            Stats = new CarStats();
            var t = GameManager.GameDb.QueryGeneric("SELECT * FROM Cars WHERE CarID = ?", id);
            // An id with no matching row throws here, so every id passed in must exist in the
            // table.
            if (t.rows.Count == 0)
            {
                throw new Exception();
            }
            var r = t.rows[0];
            Stats.ID = id;
            Stats.Name = GameManager.Localization.GetString(DatabaseHelper.Get<string>(r, "NameID"));
            Stats.Phase = ((GameManager.GamePhase) DatabaseHelper.Get<int>(r, "Phase"));
            Stats.Seats = DatabaseHelper.Get<int>(r, "Seats");
            Stats.Slots = DatabaseHelper.Get<int>(r, "Slots");
            Stats.Speed = DatabaseHelper.Get<int>(r, "Speed");
            Stats.FuelCapacity = DatabaseHelper.Get<int>(r, "FuelCapacity");
            Stats.Mileage = (float) DatabaseHelper.Get<double>(r, "Mileage");
            Stats.Costs = DatabaseHelper.Get<int>(r, "Costs");
            // Only a stored value of exactly 1 counts as flying; 0, 2 or anything else gives
            // false.
            Stats.IsFlying = DatabaseHelper.Get<int>(r, "IsFlying") == 1;
            Stats.Prefix = DatabaseHelper.Get<string>(r, "AnimationSpriteName");
            Stats.NightPrefix = DatabaseHelper.Get<string>(r, "NightAnimationSpriteName");
            Stats.GamePhase = ((GameManager.GamePhase) DatabaseHelper.Get<int>(r, "GamePhase"));
            Stats.MenuSpriteName = DatabaseHelper.Get<string>(r, "MenuSpriteName");
        }

        public bool FuelWarning;

        public int NitroLadungen;

        public float NitroZeit;

        private float _currentFuel;

        public float CurrentFuel
        {
            get { return _currentFuel; }
            set
            {
                // If any link in the GUI chain is null, the exception is swallowed so the fuel
                // value below is still stored.
                try
                {
                    // Fraction of capacity computed in float, e.g. 25 of 50 gives 0.5, then passed
                    // through RoundToMultiple with step 0.1.
                    GameManager.GuiReference.MainGui.FuelBar.FuelBar.sliderValue =
                        (value/Stats.FuelCapacity).RoundToMultiple(0.1f);
                }
                catch (NullReferenceException)
                {
                }
                _currentFuel = value;
            }
        }

        public void FillUp()
        {
            CurrentFuel = Stats.FuelCapacity;
            // The flag is set on GameManager.CurrentCar, which need not be this instance.
            GameManager.CurrentCar.FuelWarning = true;
        }

        public bool HasSpaceUpgrade()
        {
            // Only OtherItem entries are checked; true as soon as one carries a
            // SpaceUpgradeEffect.
            return
                GameManager.CarInventory.Contents.Where(item => item.Value is OtherItem)
                    .Any(item => item.Value.Effects.OfType<SpaceUpgradeEffect>().Any());
        }

        public bool HasEctoMotor()
        {
            return
                GameManager.CarInventory.Contents.Where(item => item.Value is OtherItem)
                    .Any(item => item.Value.Effects.OfType<EctoFuelMotor>().Any());
        }

        public int FuelNeeded
        {
            // Current fuel is rounded before subtracting, e.g. capacity 50 and fuel 12.6 give 50 -
            // 13 = 37.
            get { return Stats.FuelCapacity - Mathf.RoundToInt(CurrentFuel); }
        }
    }

    public class Cars : List<Car>
    {
        public void LoadAllFromdDB()
        {
            this.Clear();
            var count = GameManager.GameDb.QueryGeneric("SELECT Count(*) Anzahl FROM Cars").rows[0];
            // Assumes car ids run 1..count without gaps; the count is read from the same row on
            // every pass.
            for (var i = 1; i <= DatabaseHelper.Get<int>(count, "Anzahl"); i++)
            {
                Add(new Car(i));
            }
        }

        public Car Get(int id)
        {
            // Throws IndexOutOfRangeException when nothing matches; on duplicate ids the first in
            // list order wins.
            return this.Where(c => c.Stats.ID == id).ToArray()[0];
        }

        public Car Get(string name)
        {
            // Compares against the localized name with case-sensitive Equals, so it depends on the
            // active language.
            return this.Where(c => c.Stats.Name.Equals(name)).ToArray()[0];
        }
    }
}
