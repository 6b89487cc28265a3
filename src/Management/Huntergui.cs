/*
 * Toggles the hunter info panel. Show activates it and subscribes AutoToggleAP to
 * GameManager.OnGameStateChanged; Hide deactivates it and removes that subscription.
 */
using System;

using UnityEngine;
using Garvetra.Core;
using Garvetra.Helper;

using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[Serializable]
	public class HunterGUI
	{
		public UIPanel MainPanel;
		public UILabel Name;
		public UISprite AP1;
		public UISprite AP2;
		public UISprite AP1Frame;
		public UISprite AP2Frame;
		public UISprite Portrait;
		public UISprite GetSprite;

		// Sliders
		public UISlider AttribSTRed;
		public UISlider AttribSTGreen;
		public UISlider AttribCORed;
		public UISlider AttribCOGreen;
		public UISlider AttribINRed;
		public UISlider AttribINGreen;
		public UISlider AttribAIRed;
		public UISlider AttribAIGreen;
		public UISlider AttribMORed;
		public UISlider AttribMOGreen;
		public UISlider AttribSARed;
		public UISlider AttribSAGreen;

		// Equipment Symbols
		public UISprite WeaponSymbol;
		public UISprite TrapSymbol;
		public UISprite SensorSymbol;

		public void Show()
		{
			MainPanel.gameObject.SetActive(true);
			// Each Show adds one more handler, so Show and Hide must be called in pairs to keep at
			// most one subscription.
			GameManager.OnGameStateChanged += new NotifyEvent(AutoToggleAP);
		}

		public void AutoToggleAP()
		{
		}

		public void Hide()
		{
			MainPanel.gameObject.SetActive(false);
			// A new delegate for the same instance and method compares equal, so this removes the
			// handler that Show added.
			GameManager.OnGameStateChanged -= new NotifyEvent(AutoToggleAP);
		}
	}
}
