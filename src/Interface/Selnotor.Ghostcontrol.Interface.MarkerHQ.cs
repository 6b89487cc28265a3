using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    // the marker of the own HQ on the city map: the team drives there and enters the HQ (LeaveHQ leaves it)
    public class MarkerHQ : MapMarker
    {
        /// <summary>
        /// Enters the current HQ once the team has reached its marker.
        /// </summary>
        protected override void Arrived()
        {
            GameManager.SwitchHQ(GameManager.CurrentHQID);
            GameManager.PlayGUIClick();
        }
    }
}
