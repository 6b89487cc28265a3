using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    // a city button of the city selection: the company starts there, then the player creates the team leader
    public class SelectCity : MonoBehaviour
    {
        public GameManager.City City;

        private void OnClick()
        {
            // Clicking the current city again keeps money, position and pathfinding, and only
            // moves on to the hunter selection.
            if (GameManager.CurrentCity != City)
            {
                GameManager.CurrentCity = City;
                // The language key is the enum name of the city.
                GameManager.CitySpecifics.CurrentLanguage = City.ToString();
                // the money in the city's currency and its bag, as GameManagerSetup sets them at the start
                GameManager.Finances.Balance = GameManager.Settings.GetInteger("StartingMoney");
                GameManager.GuiReference.MainGui.Budget.BugetSack.spriteName = "Budget" + City;
                // The team starts at the HQ marker of CurrentHQID, before the pathfinding is
                // rebuilt.
                GameManager.CurrentTeamPositionOnMap = GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID];
                GameManager.CityPathfinding.Build();
            }
            GameManager.GuiReference.CitySelection.Hide();
            GameManager.GuiReference.HunterSelection.Show();
        }
    }
}
