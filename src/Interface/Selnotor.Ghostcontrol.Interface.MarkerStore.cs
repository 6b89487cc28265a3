/*
 * A map marker for a store. On arrival it pauses game time, sets StoreOpened and shows the
 * equipment store, the car store or the gas station, as Store says. The four Show flags only reach
 * the equipment store, where they choose which item groups it offers.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Interface
{
    // a store marker on the city map: the team drives there and the store opens (CloseStore closes it)
    public class MarkerStore : MapMarker
    {
        public enum StoreType
        {
            EquipmentStore,
            CarStore,
            GasStation
        }

        public StoreType Store;

        // what the equipment store sells
        public bool ShowWeapons = true;
        public bool ShowTraps = true;
        public bool ShowSensors = true;
        public bool ShowOtherItems = true;

        protected override void Arrived()
        {
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
            // StoreOpened is set before Show, so clicks on other markers and menus are ignored
            // while the store is up.
            GameManager.AddState(GameManager.GameState.StoreOpened);

            switch (Store)
            {
                case StoreType.EquipmentStore:
                    GameManager.GuiReference.Stores.EquipmentStore.Show(ShowWeapons, ShowTraps, ShowSensors, ShowOtherItems);
                    break;
                case StoreType.CarStore:
                    GameManager.GuiReference.Stores.CarStore.Show();
                    break;
                case StoreType.GasStation:
                    GameManager.GuiReference.Stores.GasStation.Show();
                    break;
            }

            GameManager.PlayGUIClick();
        }
    }
}
