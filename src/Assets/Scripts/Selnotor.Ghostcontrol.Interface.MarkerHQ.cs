using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Interface
{
    // the marker of the own HQ on the city map: the team drives there and enters the HQ (LeaveHQ leaves it)
    public class MarkerHQ : MonoBehaviour
    {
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
            GameManager.SwitchHQ(GameManager.CurrentHQID);
            GameManager.PlayGUIClick();
        }
    }
}
