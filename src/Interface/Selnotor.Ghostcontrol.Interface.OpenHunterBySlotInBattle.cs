/*
 * Battle-view counterpart of OpenHunterBySlot. Clicks select BattleManager.Hunters[HunterIndex]
 * and run the same open-or-focus, subscribe and redraw flow. The differences are that Hunter and
 * UnregisterEvents are public, nothing opens while the completion window is active, and UpdateGUI
 * unsubscribes once the hunter's window is no longer registered. Within this class, subscriptions
 * are released only by UnregisterEvents, which runs before each hunter switch and from UpdateGUI
 * after the window closes.
 */
using System.Globalization;
using System.Linq;
using Garvetra.Core;
using Garvetra.Helper;
using UnityEngine;

using Selnotor.Ghostcontrol.Inventory;


using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;

using Math = Garvetra.Helper.Math;

namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenHunterBySlotInBattle : MonoBehaviour
    {
        /// <summary>
        /// True only between RegisterEvents and UnregisterEvents; it keeps subscribing and
        /// unsubscribing balanced.
        /// </summary>
        private bool _eventsRegistered;
        
        /// <summary>
        /// Position in BattleManager.Hunters; an index past the end makes clicks do nothing.
        /// </summary>
        public int HunterIndex;
        /// <summary>
        /// Replaced on each accepted click, after the old hunter's events are detached; every
        /// handler reads it.
        /// </summary>
        public Management.Hunter Hunter;

        private void Start()
        {
            _eventsRegistered = false;
        }

        /// <summary>
        /// Only left-button double clicks pass. The index check works like this: with Count = 3 and
        /// HunterIndex = 3, 2 &lt; 3, so it returns.
        /// </summary>
        private void OnDoubleClick()
        {
            if (UICamera.currentTouchID != -1)
            {
                return;
            }
            
            if (GameManager.BattleManager.Hunters.Count - 1 < HunterIndex)
            {
                return;
            }
            
            if (GameManager.BattleManager.tutorialLevel)
            {
                return;
            }
            
            UnregisterEvents();
            Hunter = GameManager.BattleManager.Hunters[HunterIndex];
            OpenHunterInventory();
        }

        /// <summary>
        /// The tutorial check is not applied here. Outside battle, a left click opens the window; a
        /// right click (touch ID -2) opens it in any state, battle included. A left click during
        /// battle does nothing.
        /// </summary>
        private void OnClick()
        {
            if (GameManager.BattleManager.Hunters.Count - 1 < HunterIndex)
            {
                return;
            }
            
            if (!GameManager.ContainsState(GameManager.GameState.Battle) && UICamera.currentTouchID == -1)
            {
                UnregisterEvents();
                Hunter = GameManager.BattleManager.Hunters[HunterIndex];
                OpenHunterInventory();
            }
            else if (UICamera.currentTouchID == -2)
            {
                UnregisterEvents();
                Hunter = GameManager.BattleManager.Hunters[HunterIndex];
                OpenHunterInventory();
            }
        }

        /// <summary>
        /// When the completion window is active, this returns with the hunter already unsubscribed
        /// by the caller, so no events stay attached.
        /// </summary>
        public void OpenHunterInventory()
        {
            if (GameManager.GuiReference.CompletionWindow.Main.activeInHierarchy)
            {
                return;
            }
            
            if (GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(Hunter.Profile.Name))
            {
                GameManager.GuiReference.HunterInventories.BringToFront(Hunter.Profile.Name);
            }
            else
            {
                var invObj =
                    (GameObject)
                        Instantiate(GameManager.GuiReference.HunterInventories.HunterInventoryPrefab, Vector3.zero,
                            Quaternion.identity);
                
                invObj.transform.parent = GameManager.GuiReference.HunterInventories.HunterInventoryParent.transform;
                invObj.transform.localPosition = Vector3.zero;
                invObj.transform.localScale = Vector3.one;

                HunterInventoryGUIReference ginv = invObj.GetComponent<HunterInventoryGUIReference>();
                GameManager.GuiReference.HunterInventories.AddWindow(Hunter.Profile.Name, invObj);                

                // A new window is offset by 10 units per position of its name in the registry's
                // key list.
                int count = GameManager.GuiReference.HunterInventories.OpenWindows.Keys.ToList().IndexOf(Hunter.Profile.Name);
                Vector3 pos = ginv.DragWindow.transform.localPosition;
                pos.y += count * 10;
                pos.x += count * 10;
                pos.z = 0;

                pos = Math.TruncVector(pos, Axis.X | Axis.Y | Axis.Z);
                ginv.DragWindow.transform.localPosition = pos;
            }
            // RegisterEvents runs before UpdateGUI, so a redraw that finds the window missing can
            // immediately undo the subscription.
            HunterInventoryGUIReference ginv2 = GameManager.GuiReference.HunterInventories.OpenWindows[Hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();
            RegisterEvents();
            UpdateGUI();            
            ginv2.BuildInventory(Hunter.Profile.Inventory);
        }

        private void RegisterEvents()
        {
            if (!_eventsRegistered)
            {
                Hunter.Profile.OnLevelUp += OnProfileChanged;
                Hunter.Profile.OnAimChanged += OnStatChanged;
                Hunter.Profile.OnConstitutionChanged += OnStatChanged;
                Hunter.Profile.OnIntelligenceChanged += OnStatChanged;
                Hunter.Profile.OnMoralChanged += OnStatChanged;
                Hunter.Profile.OnSanityChanged += OnStatChanged;
                Hunter.Profile.OnStrengthChanged += OnStatChanged;
                Hunter.Profile.OnPortraitChanged += OnProfileChanged;
                Hunter.Profile.Inventory.OnChanged += OnChanged;
                _eventsRegistered = true;
            }
        }

        /// <summary>
        /// Inventory changes rebuild the slot grid only while the window is still registered.
        /// </summary>
        private void OnChanged(Inventory.Inventory inventory)
        {
            if (GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(Hunter.Profile.Name))
            {
                HunterInventoryGUIReference ginv = GameManager.GuiReference.HunterInventories.OpenWindows[Hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();
                ginv.BuildInventory(inventory);
            }            
        }

        /// <summary>
        /// Public, so other code can detach this component from the current hunter.
        /// </summary>
        public void UnregisterEvents()
        {
            if (_eventsRegistered)
            {
                Hunter.Profile.OnLevelUp -= OnProfileChanged;
                Hunter.Profile.OnAimChanged -= OnStatChanged;
                Hunter.Profile.OnConstitutionChanged -= OnStatChanged;
                Hunter.Profile.OnIntelligenceChanged -= OnStatChanged;
                Hunter.Profile.OnMoralChanged -= OnStatChanged;
                Hunter.Profile.OnSanityChanged -= OnStatChanged;
                Hunter.Profile.OnStrengthChanged -= OnStatChanged;
                Hunter.Profile.OnPortraitChanged -= OnProfileChanged;
                Hunter.Profile.Inventory.OnChanged -= OnChanged;
                _eventsRegistered = false;
            }
        }

        /// <summary>
        /// There is no registry check here; UpdateGUI performs it and unsubscribes when the window
        /// is gone.
        /// </summary>
        private void OnProfileChanged()
        {
            UpdateGUI();
        }

        private void OnStatChanged(LimitedInt value)
        {
            OnProfileChanged();
        }

        private void UpdateGUI()
        {
            // The first profile event after the window closes ends the subscription instead of
            // redrawing.
            if (!GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(Hunter.Profile.Name))
            {
                UnregisterEvents();
                return;
            }
            
            HunterInventoryGUIReference ginv = GameManager.GuiReference.HunterInventories.OpenWindows[Hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();
            
            ginv.Header.text = GameManager.Localization.GetString("HunterDetails");
            
            ginv.HunterName.text = Hunter.Profile.Name;
            ginv.Portrait.spriteName = Hunter.Profile.PortraitIndex.ToString(CultureInfo.InvariantCulture);
            ginv.HunterLevel.text = GameManager.Localization.GetString("HunterLevel") + " " + Hunter.Profile.Level;

            // Sliders have 120 steps and take value / 120; for example, an aim of 30 gives 0.25.
            // Green holds the current value and Red holds Max.
            ginv.Stats.AttribSTGreen.numberOfSteps = 120;
            ginv.Stats.AttribSTGreen.sliderValue = Hunter.Profile.CurrentStrength * 1.0f/120;
            ginv.Stats.AttribSTRed.numberOfSteps = 120;
            ginv.Stats.AttribSTRed.sliderValue = Hunter.Profile.Strength.Max * 1.0f / 120;

            ginv.Stats.AttribAIGreen.numberOfSteps = 120;
            ginv.Stats.AttribAIGreen.sliderValue = Hunter.Profile.CurrentAim * 1.0f / 120;
            ginv.Stats.AttribAIRed.numberOfSteps = 120;
            ginv.Stats.AttribAIRed.sliderValue = Hunter.Profile.Aim.Max * 1.0f / 120;

            ginv.Stats.AttribCOGreen.numberOfSteps = 120;
            ginv.Stats.AttribCOGreen.sliderValue = Hunter.Profile.CurrentConstitution * 1.0f / 120;
            ginv.Stats.AttribCORed.numberOfSteps = 120;
            ginv.Stats.AttribCORed.sliderValue = Hunter.Profile.Constitution.Max * 1.0f / 120;

            ginv.Stats.AttribINGreen.numberOfSteps = 120;
            ginv.Stats.AttribINGreen.sliderValue = Hunter.Profile.CurrentIntelligence * 1.0f / 120;
            ginv.Stats.AttribINRed.numberOfSteps = 120;
            ginv.Stats.AttribINRed.sliderValue = Hunter.Profile.Intelligence.Max * 1.0f / 120;

            ginv.Stats.AttribMOGreen.numberOfSteps = 120;
            ginv.Stats.AttribMOGreen.sliderValue = Hunter.Profile.CurrentMoral * 1.0f / 120;
            ginv.Stats.AttribMORed.numberOfSteps = 120;
            ginv.Stats.AttribMORed.sliderValue = Hunter.Profile.Moral.Max * 1.0f / 120;

            ginv.Stats.AttribSAGreen.numberOfSteps = 120;
            ginv.Stats.AttribSAGreen.sliderValue = Hunter.Profile.CurrentSanity * 1.0f / 120;
            ginv.Stats.AttribSARed.numberOfSteps = 120;
            ginv.Stats.AttribSARed.sliderValue = Hunter.Profile.Sanity.Max * 1.0f / 120;
        }
    }
}
