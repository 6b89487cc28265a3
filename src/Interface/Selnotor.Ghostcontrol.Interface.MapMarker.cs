/*
 * Base class for clickable places on the city map: a click sends the team there through
 * CityPathfinding, and Arrived runs on arrival. Clicks are dropped while a store or phone call is
 * open, and a blocking menu shows a message. During a drive, the current route is aborted toward
 * this marker and OnArrive is hooked instead of starting a new route. If the team already stands
 * here, OnArrive runs at once.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Interface
{
    // a place on the city map that the team drives to when it is clicked, as MarkerHospital does; Arrived runs once the team is there
    public abstract class MapMarker : MonoBehaviour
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
                // OnArrive unsubscribes itself, so each click hooks exactly one handler for one
                // arrival.
                GameManager.CityPathfinding.OnArrive += OnArrive;
                return;
            }

            // Game time runs at normal speed before a route starts or Arrived runs.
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

            // With lastNodeAbort set, the team position becomes this marker even when Aborted then
            // skips Arrived.
            if (GameManager.CityPathfinding.lastNodeAbort)
            {
                GameManager.CurrentTeamPositionOnMap = gameObject;
            }

            if (GameManager.CityPathfinding.Aborted)
            {
                return;
            }

            GameManager.CurrentTeamPositionOnMap = gameObject;
            Arrived();
        }

        protected abstract void Arrived();
    }
}
