/*
 * Drives the in-game clock and the lighting that follows it. Start subscribes to the time
 * simulator's change event and starts AdvanceTime, a coroutine that waits one tick for the current
 * Speed, moves the simulator one minute and counts down the car's nitro time. It then restarts
 * itself and calls UpdateLighting. Clock text is refreshed by OnGameTimeChange when the simulator
 * reports a change.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// G.h.o.s.t clock
    /// </summary>
    public class GameTime : MonoBehaviour
    {
        public enum SimulationSpeed
        {
            Pause,
            Normal,
            Quick
        }

        /// <summary>
        /// Real seconds per game minute: at 0.25 one real second covers four game minutes, and at
        /// FastSpeed's 0.05 it covers twenty.
        /// </summary>
        public const float NormalSpeed = 0.25f;
        public const float FastSpeed = 0.05f;

        private SimulationSpeed _speed;

        public SimulationSpeed Speed
        {
            get { return _speed; }
            set
            {
                // Setting the same value again raises no event, so handlers only see real
                // transitions with the old value as the from argument.
                if (value == _speed)
                    return;
                SimulationSpeed previous = _speed;
                _speed = value;
                OnGameSpeedChanged.Invoke(previous, value);
            }
        }
        
        public Gradient ColorGradient;
        public AnimationCurve Lights;
        public Material[] LightMaterials;

        public delegate void GameTimeChangeEvent(SimulationSpeed from, SimulationSpeed to);
        public GameTimeChangeEvent OnGameSpeedChanged = delegate (SimulationSpeed from, SimulationSpeed to) { };

        /// <summary>
        /// Added to each light material's _Offset on every UpdateLighting call, so the offset keeps
        /// growing while the loop runs, even when paused.
        /// </summary>
        public float OffsetStep = 0.0001f;
        
        private void Start()
        {
            Management.GameManager.GameTimeSimulator.OnChange += OnGameTimeChange;
            StartCoroutine(AdvanceTime());
        }

        private static GameTimeChangeEvent wm;
       
        private IEnumerator AdvanceTime()
        {
            // Paused or in battle, a tick only waits for the end of the frame without moving the
            // clock, so lighting still refreshes every frame.
            switch (Speed)
            {
                case SimulationSpeed.Pause:
                    yield return new WaitForEndOfFrame();
                    break;
                case SimulationSpeed.Normal:
                    if (Management.GameManager.ContainsState(Management.GameManager.GameState.Battle))
                        yield return new WaitForEndOfFrame();
                    else
                    {
                        yield return new WaitForSeconds(NormalSpeed);
                        Management.GameManager.GameTimeSimulator.MoveByMinutes(1);
                        if (Management.GameManager.CurrentCar.NitroZeit > 0)
                        {
                            // Nitro time drops by the tick length of 0.25; once it reaches zero or
                            // below while driving, the nitro sign is shown.
                            Management.GameManager.CurrentCar.NitroZeit -= NormalSpeed;
                            if (Management.GameManager.CurrentCar.NitroZeit <=0 && Management.GameManager.ContainsState(Management.GameManager.GameState.Driving))
                            {
                                Management.GameManager.GuiReference.ActivateNitroSign();
                            }
                        }
                    }
                    break;
                case SimulationSpeed.Quick:
                    if (Management.GameManager.ContainsState(Management.GameManager.GameState.Battle))
                        yield return new WaitForEndOfFrame();
                    else
                    {
                        yield return new WaitForSeconds(FastSpeed);
                        Management.GameManager.GameTimeSimulator.MoveByMinutes(1);
                        if (Management.GameManager.CurrentCar.NitroZeit > 0)
                        {
                            // Quick ticks are 0.05 s apart, so draining 0.15 per tick makes nitro
                            // fall three units per real second instead of one.
                            Management.GameManager.CurrentCar.NitroZeit -= 0.15f;
                            if (Management.GameManager.CurrentCar.NitroZeit <= 0 &&
                                Management.GameManager.ContainsState(Management.GameManager.GameState.Driving))
                            {
                                Management.GameManager.GuiReference.ActivateNitroSign();
                            }
                        }
                    }
                    break;
            }

            // Each tick starts a fresh run of this coroutine, which reads Speed again, so a speed
            // change applies from the next tick.
            StartCoroutine(AdvanceTime());

            UpdateLighting();
        }

        public void UpdateLighting()
        {
            // At night the sun is forced to white in battle or at HQ; otherwise its color comes
            // from the gradient at PercentageOfDay.
            if (Management.GameManager.GameTimeSimulator.IsNighttime && (Management.GameManager.ContainsState(Management.GameManager.GameState.Battle) || Management.GameManager.SceneManager.CurrentScene == Management.SceneManager.Scene.HQ))
                Management.GameManager.GuiReference.Sun.color = Color.white;
            else
                Management.GameManager.GuiReference.Sun.color = ColorGradient.Evaluate(Management.GameManager.GameTimeSimulator.PercentageOfDay);

            foreach (Material material in LightMaterials)
            {
                material.SetFloat("_Amount", Mathf.Clamp01(Lights.Evaluate(Management.GameManager.GameTimeSimulator.PercentageOfDay)));
                material.SetFloat("_Offset", material.GetFloat("_Offset") + OffsetStep);
            }
        }

       public void OnGameTimeChange()
        {
            DateTime utcTime = Management.GameManager.GameTimeSimulator.DateTime;
            Management.GameManager.GuiReference.MainGui.TimeFrame.Day.text = utcTime.Day.ToString(CultureInfo.InvariantCulture);
            // The month name comes from a localization key built from the number, so month 3 looks
            // up Month3.
            Management.GameManager.GuiReference.MainGui.TimeFrame.Month.text = Management.GameManager.Localization.GetString("Month" + utcTime.Month.ToString(CultureInfo.InvariantCulture));
            Management.GameManager.GuiReference.MainGui.TimeFrame.Time.text = string.Format(Management.GameManager.Localization.GetString("TimeFormat"), utcTime);
        }
    }
}
