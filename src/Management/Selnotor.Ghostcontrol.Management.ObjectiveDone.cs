/*
 * Shows an objective-complete notice that halts play. Show sets simulation speed to Pause, writes
 * currentLabel and nextLabel into the two labels wrapped in an NGUI colour tag and reset tag,
 * activates the root and plays the Objective sound in the Effects group. Hide sets speed back to
 * Normal and deactivates the root.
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
	public class ObjectiveDone
	{
		public ObjectiveDone() : base()
		{
		}
		
		public global::UnityEngine.GameObject Main;
		
		public global::UILabel ObjectiveLabel1;
		
		public global::UILabel ObjectiveLabel2;
		
		public string nextLabel;
		
		public string currentLabel;
		
		public bool resetLabels;
		
		public string OldNextLabel;
		
		public string OldCurrentLabel;
		
		public bool ShowOnNextCall;
		
		public void Show()
		{
			global::Selnotor.Ghostcontrol.Management.GameManager.GameTime.Speed = global::Selnotor.Ghostcontrol.GameMechanics.GameTime.SimulationSpeed.Pause;
			this.ObjectiveLabel1.text = "[84D0F0]" + this.currentLabel + "[-]";
			this.ObjectiveLabel2.text = "[84D0F0]" + this.nextLabel + "[-]";
			this.Main.SetActive(true);
			global::Selnotor.Ghostcontrol.Management.GameManager.SoundManager.Play2DSound(global::Selnotor.Ghostcontrol.Management.GameManager.SoundManager.Objective, SoundGroup.Effects);
		}
		
		public void Hide()
		{
			// When resetLabels is set, Hide copies OldNextLabel and OldCurrentLabel back and
			// clears the flag, so the restore happens once each time the flag is set. The restored
			// text is what the next Show displays.
			if (this.resetLabels)
			{
				this.nextLabel = this.OldNextLabel;
				this.currentLabel = this.OldCurrentLabel;
				this.resetLabels = false;
			}
			global::Selnotor.Ghostcontrol.Management.GameManager.GameTime.Speed = global::Selnotor.Ghostcontrol.GameMechanics.GameTime.SimulationSpeed.Normal;
			this.Main.SetActive(false);
		}
	}
}
