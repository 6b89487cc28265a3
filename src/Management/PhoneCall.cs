/*
 * Copies a Call into the phone window: Prepare sets the caller's text and hands each of the three
 * answers to its button.
 */
using UnityEngine;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Management
{
	// the window of a phone call: what the caller says and the answers 1 to 3
	[System.Serializable]
	public class PhoneCall {
		public GameObject Main;
		public UILabel Text;
		public PhoneCallAnswer Answer1;
		public PhoneCallAnswer Answer2;
		public PhoneCallAnswer Answer3;

		public void Prepare(Call call) {
			Text.text = call.Text;
			PrepareAnswer(Answer1, call.Answer1);
			PrepareAnswer(Answer2, call.Answer2);
			PrepareAnswer(Answer3, call.Answer3);
		}
		/// <summary>
		/// An inactive answer only hides its button and leaves the button's old values in place. An
		/// active answer gets its label text, plus the action, setting, lifetime and text ID that
		/// the button acts on.
		/// </summary>
		void PrepareAnswer(PhoneCallAnswer button, Call.Answer answer) {
			button.gameObject.SetActive(answer.Active);
			if (!answer.Active)
				return;
			// The text goes to the first UILabel found under the button, inactive labels included.
			button.GetComponentsInChildren<UILabel>(true)[0].text = answer.Text;
			button.Action = answer.Action;
			button.LevelSetting = answer.LevelSetting;
			button.Lifetime = answer.Lifetime;
			button.NewTextID = answer.NewTextID;
		}
		public void Show() {
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
