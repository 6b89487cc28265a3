/*
 * Finishes the hunter selection: the typed name goes to the new hunter, who takes car seat 1. It
 * then resets the game clock and the call manager and prepares the game and the AI. Next it loads
 * the city scene and shows the main interface, the fuel bar and the log. Last, the team marker
 * moves to the stored map position and time runs at normal speed.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    // the confirm button of the hunter selection: the leader takes the first seat of the car and the game starts on the city map
    public class StartNewGame : MonoBehaviour
    {
        private void OnClick()
        {
            HunterSelection selection = GameManager.GuiReference.HunterSelection;
            selection.newHunter.Profile.Name = selection.Input.text;
            GameManager.CarSeats.Contents.Add(1, new HunterItem() { ReferencedHunter = selection.newHunter });
            GameManager.Finances.UpdateTrend();
            selection.Main.SetActive(false);

            GameManager.GameTimeSimulator.Reset();
            // The call manager adapts only after the clock has been reset, so it works from the
            // new game time.
            GameManager.CallManager.AdaptToTimeChange();

            GameManager.PrepareNewGame();
            GameManager.InitAI();
            GameManager.SceneManager.LoadScene(Management.SceneManager.CurrentCityScene);
            GameManager.GuiReference.MainGui.Show();
            GameManager.GuiReference.MainGui.ShowFuelBar();
            GameManager.GuiReference.Battlelog.Show();
            GameManager.BattleLog.Activate();

            // The marker is moved before it is activated, so it appears directly at the stored
            // position.
            GameManager.MarkerManager.GetMarker().Team.transform.position = GameManager.CurrentTeamPositionOnMap.transform.position;
            GameManager.MarkerManager.GetMarker().Team.SetActive(true);
            GameManager.MusicLoop.NextTrack = 1;
            GameManager.MusicLoop.Restart();
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
        }
    }
}
