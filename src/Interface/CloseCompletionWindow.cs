/*
 * Handles the click that closes the mission completion window and takes the game from battle back
 * to the city map. It reloads the current city's scene, resets the battle log, swaps the battle
 * GUI for the main GUI, and restores the music, camera zoom and game speed. It then calls
 * TowIfAllHuntersDead, which overrides that return when no hunters are left in the car. Finally it
 * counts the mission and resets the phone call timing.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.GameMechanics;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CloseCompletionWindow : MonoBehaviour
    {
        void OnClick()
        {
            // Only the three known cities map to a scene. Any other value throws before any GUI or
            // state is changed.
            switch (GameManager.CurrentCity)
            {
                case GameManager.City.London:
                    GameManager.SceneManager.LoadScene(Management.SceneManager.Scene.CityLondon);
                    break;
                case GameManager.City.Cologne:
                    GameManager.SceneManager.LoadScene(Management.SceneManager.Scene.CityCologne);
                    break;
                case GameManager.City.SanFrancisco:
                    GameManager.SceneManager.LoadScene(Management.SceneManager.Scene.CitySanFrancisco);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            GameManager.BattleLog.Clear();
            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMissionDone"), Color.white);
            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMissionDone2"), Color.white);

            GameManager.GuiReference.BattleGui.Hide();
            GameManager.GuiReference.Team.Hide();

            GameManager.GuiReference.MainGui.Show();
            GameManager.GuiReference.MainGui.TimeFrame.Main.SetActive(true);
            GameManager.GuiReference.MainGui.FuelBar.Main.SetActive(true);

            GameManager.MusicLoop.NextTrack = 3; // normal go
            GameManager.MusicLoop.Restart();

            GameManager.GuiReference.BattleGui.Marker.SetActive(false);

            Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 1f;
            GameManager.Statistics.StartupCameraZoomFactor = 1f;
            Camera.main.GetComponent<CenterCamera>().CenterNow();

            GameManager.BattleManager.blockStart = false;

            GameManager.GuiReference.CompletionWindow.Hide();

            // The current position marker is hidden unless it is tagged BossMarker and the level
            // was lost. So a lost boss fight keeps its marker visible, while the team marker is
            // shown either way.
            if (GameManager.CurrentTeamPositionOnMap.tag != "BossMarker" || GameManager.GuiReference.CompletionWindow.LevelWon) GameManager.CurrentTeamPositionOnMap.SetActive(false);
            GameManager.MarkerManager.GetMarker().Team.SetActive(true);
            
            GameManager.GuiReference.Tutorial.Hide();
            GameManager.PlayGUIClick();
            GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
 
            GameManager.RemoveState(GameManager.GameState.Battle);
            GameManager.GuiReference.HunterInventories.CloseAll();
            // This runs after the battle state is removed. When it tows, its HQ scene load and
            // track 5 replace the city scene and track 3 set above.
            TowIfAllHuntersDead();
            GameManager.Statistics.MissionsCompleted++;

            // clear tooltip to prevent freeze
            UITooltip.ShowText(null, "nothing");

            // MissionsCompleted was just incremented, so this branch runs only on the first
            // completed mission.
            if (GameManager.Statistics.MissionsCompleted == 1)
            {
                GameManager.GuiReference.Objective.currentLabel = GameManager.Localization.GetString("Tutorial");
                GameManager.GuiReference.Objective.nextLabel = GameManager.Localization.GetString("LondonTarget1");
                GameManager.GuiReference.Objective.Show();
            }

            // Calls are held off until two seconds past the current Time.time. The call test
            // restarts from the current simulated time with probability 0.4, and then the
            // simulated clock moves two hours ahead.
            GameManager.Smartphone.CallLimiter = Time.time + 2f;
            GameManager.CallManager._lastCallTest = GameManager.GameTimeSimulator.DateTime;
            GameManager.CallManager._currentProbability = 0.4f;
            GameManager.GameTimeSimulator.MoveByHours(2);
        }

        void TowIfAllHuntersDead()
        {
            // An empty CarSeats.Contents is taken to mean all hunters are dead; otherwise nothing
            // happens.
            if (GameManager.CarSeats.Contents.Count == 0)
            {
                GameManager.SceneManager.LoadScene(Management.SceneManager.Scene.HQ);
                // The current position and the team marker are both placed at the HQ marker chosen
                // by CurrentHQID.
                GameManager.CurrentTeamPositionOnMap = GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID];
                GameManager.MarkerManager.GetMarker().Team.transform.localPosition = GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID].transform.localPosition;

                int towCosts = GameManager.Settings.GetInteger("TowCosts");
                // The TowCosts setting is withdrawn. The same amount appears in the call text and
                // the red battle log line.
                GameManager.Finances.Withdraw(towCosts);

                var call = new Call(0f, 0f, 0, 0, 0);
                call.Text = GameManager.Localization.GetString("TowedEmptyCar")+GameManager.Finances.GetMoneyText(towCosts);
                call.Answer1.Text = GameManager.Settings.GetString("PhoneCallAnswerColor") + "1. " + GameManager.Localization.GetString("CloseWindow");
                call.Answer1.Action = Call.AnswerAction.Decline;
                call.Answer1.Active = true;

                GameManager.GuiReference.MainGui.PhoneCall.Prepare(call);
                GameManager.AddState(GameManager.GameState.PhoneCall);
                GameManager.RemoveState(GameManager.GameState.Driving);
                GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
                GameManager.GuiReference.MainGui.PhoneCall.Show();
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogTow") + GameManager.Finances.GetMoneyText(towCosts), Color.red);

                GameManager.HQBackgroundActivityManager.DeleteDeskHunter();
                
				// CurrentHQID values 0, 1 and 2 load levels 13, 14 and 15. Any other ID loads no
				// level, but the steps after this still run.
				switch (GameManager.CurrentHQID)
                {
                    case 0:
                        GameManager.Level.LoadLevel(13); // HQL
                        break;
                    case 1:
                        GameManager.Level.LoadLevel(14); // HQC
					break;
					case 2:
						GameManager.Level.LoadLevel(15);
					break;
				}

                GameManager.HQBackgroundActivityManager.updateTeam();
                GameManager.HQBackgroundActivityManager.EnterHQ();
                GameManager.GuiReference.Team.Show();
                GameManager.MusicLoop.FadeOut();
                GameManager.MusicLoop.NextTrack = 5; // HQ
                GameManager.MusicLoop.Restart();
            }
        }

    }
}
