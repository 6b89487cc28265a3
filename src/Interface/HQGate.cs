/*
 * Leaves the HQ for the city map when its tk2d UI item is clicked, unless a blocking menu or a
 * store is open. It loads the current city scene, swaps the team panel for the fuel bar and shows
 * the team marker. It then restarts the music with a track chosen by the time of day.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;


namespace Selnotor.Ghostcontrol.Interface
{
    // the gate of the HQ: the team leaves for the city map (MarkerHQ enters the HQ)
    public class HQGate : MonoBehaviour
    {
        tk2dUIItem _uiItem;

        void Start()
        {
            _uiItem = GetComponent<tk2dUIItem>();
            _uiItem.OnClickUIItem += Clicked;
        }

        void Clicked(tk2dUIItem clickedUIItem)
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                return;
            }

            GameManager.HQBackgroundActivityManager.LeaveHQ();
            GameManager.SceneManager.LoadScene(SceneManager.CurrentCityScene);
            GameManager.GuiReference.Team.Hide();
            GameManager.GuiReference.MainGui.ShowFuelBar();
            GameManager.MarkerManager.GetMarker().Team.SetActive(true);
            // Track 2 plays at night and track 1 by day.
            GameManager.MusicLoop.NextTrack = GameManager.GameTimeSimulator.IsNighttime ? 2 : 1;
            GameManager.MusicLoop.Restart();
            GameManager.SoundManager.Play2DSound(Sounds.HQGate, SoundGroup.Effects);
        }
    }
}
