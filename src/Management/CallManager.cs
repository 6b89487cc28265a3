/*
 * Rings phone calls on game time. The constructor subscribes OnMove to the time simulator, and
 * each move checks whether an hour of game time has passed since the last test and whether the
 * player is free to take a call. A test that passes records the time, may queue the tutorial call
 * or a random mission call, and then rolls Random.value against the current probability. On a ring
 * the front call goes to the smartphone and the chance is reset from that call; on a miss the
 * chance rises, capped at 1. RemoveDelegate must be called before the manager is dropped, or the
 * simulator keeps calling OnMove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// Brings the phone calls over game time: once an hour it tests whether the waiting call rings. The chance of a call
    /// grows with every test that brings none.
    /// </summary>
    public class CallManager
    {
        /// <summary>
        /// Game minutes between two tests. OnMove compares this against TotalMinutes, so a test
        /// waits at least this long and can come later while the player is busy.
        /// </summary>
        private const int MinutesBetweenTests = 60;
        /// <summary>
        /// The chance at the first test. Both factories pass it to each new call, and after a ring
        /// the chance is set back to that call's Probability.
        /// </summary>
        private const float StartProbability = 0.2f;
        /// <summary>
        /// Added after each missed test, so the chance climbs 0.2, 0.3, 0.4 and so on until
        /// Mathf.Min holds it at 1.
        /// </summary>
        private const float ProbabilityIncrease = 0.1f;
        private const int CallDuration = 3;
        /// <summary>
        /// The lifetime given to mission calls; the tutorial call gets int.MaxValue instead.
        /// </summary>
        private const int GhostLifetime = 48;

        //Calls that have not been picked up yet; the first one rings next.
        public List<Call> ActiveCalls = new List<Call>();

        /// <summary>
        /// Time of the last test that got past every check. A blocked test leaves it unchanged, so
        /// the next move tries again.
        /// </summary>
        public DateTime _lastCallTest;
        public float _currentProbability = StartProbability;

        public CallManager()
        {
            // Starting from the current game time means the first test comes an hour after
            // construction.
            _lastCallTest = GameManager.GameTimeSimulator.DateTime;
            GameManager.GameTimeSimulator.OnMove += OnMove;
        }

        public void RemoveDelegate()
        {
            GameManager.GameTimeSimulator.OnMove -= OnMove;
        }

        /// <summary>
        /// Time was set forward by hand: the skipped time brings no call.
        /// </summary>
        public void AdaptToTimeChange()
        {
            _lastCallTest = GameManager.GameTimeSimulator.DateTime;
        }

        /// <summary>
        /// Replaces the caller's call with a new mission call of the same setting and text ID
        /// newTextID, then redraws the phone window. The parameter is ref so that the caller's
        /// variable ends up holding the new call.
        /// </summary>
        public void UpdateCall(ref Call call, int newTextID)
        {
            call = CreateMissionCall(call.Answer1.LevelSetting, newTextID);
            GameManager.GuiReference.MainGui.PhoneCall.Prepare(call);
        }

        private void OnMove()
        {
            if ((GameManager.GameTimeSimulator.DateTime - _lastCallTest).TotalMinutes < MinutesBetweenTests)
                return;

            // the test waits until the player can take a call
            if (!GameManager.ContainsState(GameManager.GameState.GameStarted) ||
                GameManager.ContainsState(GameManager.GameState.PhoneCall) ||
                GameManager.ContainsState(GameManager.GameState.BlockOtherMenues) ||
                GameManager.Smartphone.isRinging || Time.time < GameManager.Smartphone.CallLimiter)
                return;

            // Recorded only after the checks pass, so a blocked hour is retried on the next move
            // rather than lost.
            _lastCallTest = GameManager.GameTimeSimulator.DateTime;

            if (GameManager.GuiReference.Tutorial.HQTutorialCallNecessary)
            {
                GameManager.GuiReference.Tutorial.HQTutorialCallNecessary = false;
                // Inserted at index 0 so the tutorial call rings before any mission call that is
                // already waiting.
                ActiveCalls.Insert(0, CreateTutorialCall());
                _currentProbability = 1f; // rings at once
            }

            if (ActiveCalls.Count == 0)
            {
                // a ghost can only appear where no ghost is yet
                if (GameManager.GhostManager.GetCurrent().All(marker => marker.activeInHierarchy))
                    return;

                List<string> settings = Level.GetAllSettings();
                // Random.Range with ints excludes the upper bound, so the index runs from 0 to
                // Count-1.
                ActiveCalls.Add(CreateMissionCall(settings[Random.Range(0, settings.Count)], 0));
            }

            // The front call is tested, and it stays in ActiveCalls here.
            Call call = ActiveCalls[0];
            // For example, at a chance of 0.3, a roll of 0.25 rings, while a roll of 0.4 misses
            // and raises the chance to 0.4.
            if (Random.value < _currentProbability)
            {
                GameManager.Smartphone.CreateCall(call);
                _currentProbability = call.Probability;
            }
            else
            {
                _currentProbability = Mathf.Min(1f, _currentProbability + call.ProbabilityIncrease);
            }
        }

        /// <summary>
        /// The text key is "Call" + setting + textID, so setting House with ID 0 reads
        /// "CallHouse0". Answer 2 points to textID+1 and is active only at ID 0, so the caller can
        /// tell more only once.
        /// </summary>
        private Call CreateMissionCall(string levelSetting, int textID)
        {
            // This colour prefix is put in front of every answer label.
            string color = GameManager.Settings.GetString("PhoneCallAnswerColor");
            var call = new Call(StartProbability, ProbabilityIncrease, textID, CallDuration, GhostLifetime)
            {
                Text = GameManager.Localization.GetString("Call" + levelSetting + textID)
            };

            call.Answer1.Text = color + "1. " + GameManager.Localization.GetString("CallAccept");
            call.Answer1.Action = Call.AnswerAction.Accept;
            call.Answer1.LevelSetting = levelSetting;
            call.Answer1.Active = true;

            // more about the haunting, only at the first text
            call.Answer2.Text = color + "2. " + GameManager.Localization.GetString("CallMoreInfo");
            call.Answer2.Action = Call.AnswerAction.NewText;
            call.Answer2.NewTextID = call.TextID + 1;
            call.Answer2.Active = call.TextID == 0;

            call.Answer3.Text = color + "3. " + GameManager.Localization.GetString("DeclineAction");
            call.Answer3.Action = Call.AnswerAction.Decline;
            call.Answer3.Active = true;

            return call;
        }

        /// <summary>
        /// The tutorial call activates only answer 1, which starts the tutorial, and its lifetime
        /// is int.MaxValue.
        /// </summary>
        private Call CreateTutorialCall()
        {
            var call = new Call(StartProbability, ProbabilityIncrease, 0, CallDuration, int.MaxValue)
            {
                Text = GameManager.Localization.GetString("CallTutorial")
            };

            call.Answer1.Text = GameManager.Settings.GetString("PhoneCallAnswerColor") + "1. " + GameManager.Localization.GetString("CallAccept");
            call.Answer1.Action = Call.AnswerAction.TutorialStart;
            call.Answer1.Active = true;

            return call;
        }
    }
}
