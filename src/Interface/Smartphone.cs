/*
 * Drives incoming calls on the on-screen smartphone. CreateCall stores the call and sets
 * isRinging, whose setter starts or stops ringing. Each ring is a 2.5 second iTween shake whose
 * completion callback, CheckRingOn, starts the next ring while isRinging holds. The call's
 * duration counts the rings down until CloseCall hangs up. AcceptCall pauses the game for the call
 * dialog. CloseCall restores normal speed if a call was in progress and hides the phone again if
 * it was hidden before.
 */
using System;
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface {
	public class Smartphone : MonoBehaviour {
		/// <summary>
		/// Captured in Start; every ring snaps the phone back here, because the shake moves the
		/// transform.
		/// </summary>
		private Vector3 startPosition;

		/// <summary>
		/// Read from ToggleSmartphone.Visible at each ring start; CloseCall hides the phone only
		/// when this is false.
		/// </summary>
		public bool VisibleBeforeCall;
		/// <summary>
		/// Set to the current time plus five seconds whenever a call is accepted or closed.
		/// </summary>
		public float CallLimiter;
		private bool _isRinging;
		/// <summary>
		/// Rings left for the current call; loaded from CallDuration and decremented before each
		/// ring.
		/// </summary>
		private int _iterations;

		public Call CurrentCall;
		/// <summary>
		/// Assignments have side effects: true starts the first ring, and false stops the sound,
		/// the shake and the call page.
		/// </summary>
		public bool isRinging {
			get {
				return _isRinging;
			}
			private set {
				_isRinging = value;
				if (value) {
					StartRinging(false);
				} else {
					StopRinging();
				}
			}
		}

		/// <summary>
		/// Defaults to an empty lambda so AcceptCall can invoke it without a null check.
		/// </summary>
		public Garvetra.Core.NotifyEvent OnPickup = () => {};

		public void CreateCall(Call call) {
			// A new call is dropped while another one is ringing.
			if(isRinging) return;
			CurrentCall = call;
			// With CallDuration 3, the rings run at 2, 1 and 0; the next decrement gives -1 and
			// closes the call, so three rings play.
			_iterations = call.CallDuration;
			isRinging = true;
		}

		public void StopRinging() {
			GameManager.SoundManager.SmartPhoneSounds.Stop();
			ResetPosition();

			// Destroying the iTween components halts a shake still running, so its CheckRingOn
			// callback does not fire.
			iTween[] ts = GetComponentsInChildren<iTween>();
			foreach (iTween t in ts) {
				Destroy(t);
			}

			GameManager.GuiReference.MainGui.Smartphone.SwitchBack();
		}

		private void StartRinging(bool continueRinging) {
			float showTime = 0.0f;
			
			
			VisibleBeforeCall = GameManager.ToggleSmartphone.Visible;

			// Only the first ring opens a hidden phone, and it then delays the shake by half a
			// second to match ToggleSmartphone's 0.5 second fade.
			if (!GameManager.ToggleSmartphone.Visible && !continueRinging) {
				GameManager.ToggleSmartphone.Show();
				showTime = 0.5f;
			}
			
			_iterations--;

			// Out of rings, so the call is hung up instead of shaken.
			if(_iterations < 0) {
				CloseCall();
				return;
			}

			// Shakes 0.005 units on x and y for 2.5 seconds. iTween calls KeepPixelPerfect and
			// CheckRingOn by message name, so those private methods must keep their names.
			iTween.ShakePosition(gameObject, iTween.Hash("amount", Vector3.one * 0.5f / 100.0f, "islocal", false, "axis", "xy", "time", 2.5f, "delay", showTime, "onupdate", "KeepPixelPerfect", "oncomplete", "CheckRingOn"));

			// The volume is taken from the effects sound group on every ring.
			GameManager.SoundManager.SmartPhoneSounds.volume = GameManager.SoundManager.GetSoundGroupLanguage(SoundGroup.Effects);
			GameManager.SoundManager.SmartPhoneSounds.clip = GameManager.SoundManager.SmartPhoneCallIncoming;
			GameManager.SoundManager.SmartPhoneSounds.Play();
			GameManager.GuiReference.MainGui.Smartphone.SwitchPage(Management.Smartphone.SmartphonePage.Call, false);
		}

		/// <summary>
		/// Runs when a shake completes and continues ringing while isRinging is still true.
		/// </summary>
		private void CheckRingOn() {
			ResetPosition();
			
			if (isRinging) {
				StartRinging(true);
			} else {
				isRinging = false;
			}
		}

		private void ResetPosition() {
			this.transform.position = this.startPosition;
		}

		/// <summary>
		/// Called on every shake update so the shaken sprite stays snapped to whole pixels.
		/// </summary>
		private void KeepPixelPerfect() {
			NGUITools.MakePixelPerfect(this.transform);
		}

		#region Events
		#region Standard Events
		/// <summary>
		/// Registers this instance as the manager's smartphone, which is how ToggleSmartphone
		/// reaches it.
		/// </summary>
		void Start() {
			Management.GameManager.Smartphone = this;
			// Writes the field directly, bypassing the setter, which would stop ringing and switch
			// pages.
			_isRinging = false;
			this.startPosition = this.transform.position;
			GameManager.GameTime.OnGameSpeedChanged += OnGameSpeedChanged;
		}

		private void OnGameSpeedChanged(GameMechanics.GameTime.SimulationSpeed from, GameMechanics.GameTime.SimulationSpeed to) {
			
		}
		#endregion

		#region User Interface Events
		/// <summary>
		/// Ends a call, whether it is still ringing or already accepted. Normal speed is restored
		/// only if AcceptCall added the PhoneCall state, and both call pages are hidden.
		/// </summary>
		public void CloseCall() {
			GameManager.SoundManager.SmartPhoneSounds.Stop();

            CallLimiter = Time.time + 5.0f;
			// Setting false runs StopRinging.
			isRinging = false;

			if (GameManager.ContainsState(GameManager.GameState.PhoneCall))
			{
				GameManager.GameTime.Speed = GameMechanics.GameTime.SimulationSpeed.Normal;
                GameManager.RemoveStateDelayed(GameManager.GameState.PhoneCall);
			}

			GameManager.GuiReference.MainGui.Smartphone.HidePage(Management.Smartphone.SmartphonePage.Hangup);
			GameManager.GuiReference.MainGui.Smartphone.HidePage(Management.Smartphone.SmartphonePage.Call);

			GameManager.SoundManager.Play2DSound(Sounds.Hangup);
			GameManager.GuiReference.MainGui.Smartphone.SwitchBack();

			// ToggleSmartphone.Hide refuses while the phone rings, which is why isRinging is
			// cleared above before this runs.
			if (!VisibleBeforeCall)
			{
				GameManager.ToggleSmartphone.Hide();
			}
        }
        /// <summary>
        /// Answering removes the call from the active list, shows its dialog, adds the PhoneCall
        /// state and pauses time; CloseCall later undoes the state and the pause.
        /// </summary>
        public void AcceptCall()
        {
			GameManager.GuiReference.MainGui.TimeFrame.DisableControls();

            CallLimiter = Time.time + 5.0f;
			isRinging = false;

			GameManager.GuiReference.MainGui.Smartphone.HidePage(Management.Smartphone.SmartphonePage.Call);
			GameManager.GuiReference.MainGui.Smartphone.SwitchPage(Management.Smartphone.SmartphonePage.Hangup, false);


			GameManager.CallManager.ActiveCalls.Remove(CurrentCall);
			
			GameManager.GuiReference.MainGui.PhoneCall.Prepare(CurrentCall);
			GameManager.GuiReference.MainGui.PhoneCall.Show();

			GameManager.AddState(GameManager.GameState.PhoneCall);

			// Random.Range with integer bounds excludes the upper bound, so k is a valid index
			// into Quasseln; the clip is cached in PreloadedQuasseln under that index.
			short k = (short)UnityEngine.Random.Range(0, GameManager.SoundManager.Quasseln.Length);
			GameManager.SoundManager.SmartPhoneSounds.clip = GameManager.SoundManager.CacheSound(GameManager.SoundManager.Quasseln[k], k, ref Selnotor.Ghostcontrol.Management.GameManager.SoundManager.PreloadedQuasseln);
			GameManager.SoundManager.SmartPhoneSounds.Play();

			GameManager.GameTime.Speed = GameMechanics.GameTime.SimulationSpeed.Pause;

			// Listeners run last, after the game is already paused.
			OnPickup();
        }
        #endregion
        #endregion

	}
}
