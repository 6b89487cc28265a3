/*
 * Shows a pop-up achievement notice. Show stops any tweens on the root object, writes the caption
 * and text into the two labels, activates the root and starts a one-second iTween value tween from
 * 0 to 1 named FadeIn. That tween reports progress through UpdateAlpha and finishes with
 * HideAchievement. FadeOut runs the reverse tween.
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
using System.Linq;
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
	public class Achievements
	{
		public Achievements() : base()
		{
		}
		
		public global::UnityEngine.GameObject Main;
		
		public global::UILabel HeaderLabel;
		
		public global::UILabel Achievementtext;
		
		public global::UIPanel AchievePanel;
		
		public global::UIPanel HeaderPanel;
		
		public void Show(string caption, string text)
		{
			// Stopping every tween on Main first keeps a fade that is still running from competing
			// with the new fade-in when notices arrive close together.
			global::iTween.Stop(this.Main);
			global::iTween.ValueTo(this.Main, global::iTween.Hash(new object[] {
				"name",
				"FadeIn",
				"from",
				0f,
				"to",
				1f,
				"time",
				1f,
				"onupdate",
				"UpdateAlpha",
				"oncomplete",
				"HideAchievement"
			}));
			this.HeaderLabel.text = caption;
			this.Achievementtext.text = text;
			this.Main.SetActive(true);
		}
		
		public void FadeOut()
		{
			// Waits 5 seconds, then tweens from 1 to 0 over 1 second through the same UpdateAlpha
			// callback, and reports AlphaDone when it finishes.
			global::iTween.ValueTo(this.Main, global::iTween.Hash(new object[] {
				"name",
				"FadeOut",
				"from",
				1f,
				"to",
				0f,
				"time",
				1f,
				"delay",
				5f,
				"onupdate",
				"UpdateAlpha",
				"oncomplete",
				"AlphaDone"
			}));
		}
		
		public void Hide()
		{
			if (this.Main != null)
			{
			}
		}
	}
}
