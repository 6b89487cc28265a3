/*
 * Holds the references for a hospital dialog. Show adds the BlockOtherMenues game state and
 * activates the root object. Hide sets simulation speed back to Normal, releases that state
 * through RemoveStateDelayed and deactivates the root.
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
	public class Hospital
	{
		public Hospital() : base()
		{
		}
		
		public global::UnityEngine.GameObject Main;
		
		public global::UILabel Content;
		
		public global::UILabel Button;
		
		/// <summary>
		/// Hidden from the Inspector and not read or written by Show or Hide.
		/// </summary>
		[global::UnityEngine.HideInInspector]
		public int Price;
		
		public void Show()
		{
			global::Selnotor.Ghostcontrol.Management.GameManager.AddState(global::Selnotor.Ghostcontrol.Management.GameManager.GameState.BlockOtherMenues);
			this.Main.SetActive(true);
		}
		
		public void Hide()
		{
			// Hide always restores Normal speed, so any pause or other speed in effect before the
			// dialog is not kept.
			global::Selnotor.Ghostcontrol.Management.GameManager.GameTime.Speed = global::Selnotor.Ghostcontrol.GameMechanics.GameTime.SimulationSpeed.Normal;
			global::Selnotor.Ghostcontrol.Management.GameManager.RemoveStateDelayed(global::Selnotor.Ghostcontrol.Management.GameManager.GameState.BlockOtherMenues);
			this.Main.SetActive(false);
		}
	}
}
