/*
 * Drives the tutorial dialog. The Show methods put a caption and body into two labels, activate
 * the root and show or hide the close button according to the button flag. Show removes any
 * TypewriterEffect on the body label and adds a fresh one at 120 characters per second, while
 * ShowDirectly only removes it, so the text is not typed out. The Localized variants look both
 * strings up through GameManager.Localization and turn each literal backslash-n into
 * Environment.NewLine before delegating. Hide only deactivates the root.
 */
#pragma warning disable 109
#pragma warning disable 114
#pragma warning disable 165
#pragma warning disable 259
#pragma warning disable 280
#pragma warning disable 626
#pragma warning disable 628
#pragma warning disable 649
#pragma warning disable 675
#pragma warning disable 824
#pragma warning disable 167
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using SimpleSQL;
using Selnotor.Ghostcontrol;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[global::System.Serializable]
	public class Tutorial
	{
		public Tutorial() : base()
		{
		}
		
		public global::UnityEngine.GameObject Main;
		
		public global::UILabel HeaderLabel;
		
		public global::UILabel Tutorialtext;
		
		public global::UISpriteAnimation Tutor;
		
		public global::UISpriteAnimation GeistTutor;
		
		public global::UIButton closeButton;
		
		public int TutorialStep;
		
		public bool HQTutorialCallNecessary;
		
		public void Show(string caption, string text, bool button = true)
		{
			this.HeaderLabel.text = caption;
			this.Tutorialtext.text = text;
			global::TypewriterEffect cmp = this.Tutorialtext.GetComponent<global::TypewriterEffect>();

			if (cmp != null)
			{
				UnityEngine.Object.Destroy(cmp);
			}

			Tutorialtext.gameObject.AddComponent<global::TypewriterEffect>();
			this.Tutorialtext.GetComponent<global::TypewriterEffect>().charsPerSecond = 120;
			this.Main.SetActive(true);
			if (!button)
			{
				this.closeButton.gameObject.SetActive(false);
			}
			else
			{
				this.closeButton.gameObject.SetActive(true);
			}
		}
		
		public void ShowDirectly(string caption, string text, bool button)
		{
			// With the typing component removed and none added back, the new text is left for the
			// label to show at once, which is what separates this method from Show.
			TypewriterEffect cmp = Tutorialtext.GetComponent<global::TypewriterEffect>();

			if (cmp != null)
			{
				UnityEngine.Object.Destroy(cmp);
			}

			this.HeaderLabel.text = caption;
			this.Tutorialtext.text = text;
			this.Main.SetActive(true);
			if (!button)
			{
				this.closeButton.gameObject.SetActive(false);
			}
			else
			{
				this.closeButton.gameObject.SetActive(true);
			}
		}
		
		public void ShowDirectlyLocalized(string captionID, string textID, bool button)
		{
			// Caption and text IDs are resolved separately, and button is passed through
			// unchanged.
			this.ShowDirectly(global::Selnotor.Ghostcontrol.Management.GameManager.Localization.GetString(captionID).Replace("\\n", global::System.Environment.NewLine), global::Selnotor.Ghostcontrol.Management.GameManager.Localization.GetString(textID).Replace("\\n", global::System.Environment.NewLine), button);
		}
		
		public void ShowLocalized(string captionID, string textID, bool button)
		{
			this.Show(global::Selnotor.Ghostcontrol.Management.GameManager.Localization.GetString(captionID).Replace("\\n", global::System.Environment.NewLine), global::Selnotor.Ghostcontrol.Management.GameManager.Localization.GetString(textID).Replace("\\n", global::System.Environment.NewLine), button);
		}
		
		public void Hide()
		{
			this.Main.SetActive(false);
		}
	}
}
