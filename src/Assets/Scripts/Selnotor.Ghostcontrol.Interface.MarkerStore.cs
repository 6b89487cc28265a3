using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Interface
{
    // a store marker on the city map: the team drives there and the store opens (CloseStore closes it)
    public class MarkerStore : MonoBehaviour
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

        private tk2dUIItem uiItem;

        private void Start()
        {
            uiItem = GetComponent<tk2dUIItem>();
            uiItem.OnClickUIItem += Clicked;
        }

        private void Clicked(tk2dUIItem clickedUIItem)
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.PhoneCall))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.Driving))
            {
                GameManager.CityPathfinding.Abort(gameObject);
                GameManager.CityPathfinding.OnArrive += OnArrive;
                return;
            }

            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;

            if (GameManager.CurrentTeamPositionOnMap != gameObject)
            {
                GameManager.CityPathfinding.OnArrive += OnArrive;
                GameManager.CityPathfinding.StartRoute(gameObject);
            }
            else
            {
                OnArrive();
            }
        }

        private void OnArrive()
        {
            GameManager.CityPathfinding.OnArrive -= OnArrive;

            if (GameManager.CityPathfinding.lastNodeAbort)
            {
                GameManager.CurrentTeamPositionOnMap = gameObject;
            }

            if (GameManager.CityPathfinding.Aborted)
            {
                return;
            }

            GameManager.CurrentTeamPositionOnMap = gameObject;
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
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
