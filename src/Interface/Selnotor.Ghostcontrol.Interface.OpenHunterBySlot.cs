/*
 * Opens or refreshes a hunter's inventory window, either from a slot whose item is a HunterItem or
 * from a hunter passed in directly. Windows live in HunterInventories.OpenWindows, keyed by
 * profile name: an existing one is brought to front, while a new one is instantiated, offset by
 * its registry position and registered. The component then subscribes to the hunter's profile and
 * inventory events, so stat, level, portrait and item changes redraw the window. These handlers do
 * nothing once the name leaves the registry. Only one hunter is tracked at a time, and its
 * subscriptions are dropped before switching hunters and on disable.
 */
using System.Globalization;
using System.Linq;
using Garvetra.Core;
using Garvetra.Helper;
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

using Math = Garvetra.Helper.Math;

namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenHunterBySlot : MonoBehaviour
    {        
        /// <summary>
        /// The hunter currently shown; it must be set before OpenInventory and is read by every
        /// handler.
        /// </summary>
        private Hunter _hunter;
        /// <summary>
        /// True only between RegisterEvents and UnregisterEvents; it prevents subscribing twice or
        /// detaching handlers that were never added.
        /// </summary>
        private bool _eventsRegistered;

        private void Start()
        {
            _eventsRegistered = false;
        }

        public void OnDoubleClick()
        {
            // In NGUI, currentTouchID -1 is the left mouse button, so only left-button double
            // clicks proceed.
            if (UICamera.currentTouchID != -1)
            {
                return;
            }
            
            if (GameManager.BattleManager.tutorialLevel)
            {
                return;
            }
            
            HandleClick();
        }

        private void HandleClick()
        {
            // Requires the parent to carry an ItemSlotReference; an empty slot returns without
            // effect.
            var iSlot = transform.parent.GetComponent<ItemSlotReference>();
            var item = iSlot.TooltipReference.GetItem();

            if (item == null)
            {
                return;
            }

            if (item is Inventory.HunterItem)
            {
                // Detaches from the previous hunter before replacing _hunter; otherwise its
                // handlers would stay on the old profile, and the later unsubscribe would target
                // the new one.
                UnregisterEvents();
                _hunter = (item as Inventory.HunterItem).ReferencedHunter;                
                OpenInventory();
            }
        }

        /// <summary>
        /// A single click skips the button and tutorial checks that OnDoubleClick applies.
        /// </summary>
        public void OnClick()
        {
            HandleClick();
        }

        public void OpenInventory(Hunter hunter)
        {
            UnregisterEvents();
            _hunter = hunter;
            OpenInventory();
        }

        private void OpenInventory()
        {
            // Windows are keyed by profile name, so two hunters with the same name would share one
            // window.
            if (GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(_hunter.Profile.Name))
            {
                GameManager.GuiReference.HunterInventories.BringToFront(_hunter.Profile.Name);
            }
            else
            {
                var invObj =
                    (GameObject) Instantiate(
                        GameManager.GuiReference.HunterInventories.HunterInventoryPrefab,
                        Vector3.zero, Quaternion.identity);
                
                invObj.transform.parent = GameManager.GuiReference.HunterInventories.HunterInventoryParent.transform;
                invObj.transform.localPosition = Vector3.zero;
                invObj.transform.localScale = Vector3.one;

                var ginv = invObj.GetComponent<HunterInventoryGUIReference>();
                GameManager.GuiReference.HunterInventories.AddWindow(_hunter.Profile.Name, invObj);                

                // Each new window is offset by its name's position in the registry's key list; for
                // example, index 2 moves it +20 on both x and y.
                int count = GameManager.GuiReference.HunterInventories.OpenWindows.Keys.ToList().IndexOf(_hunter.Profile.Name);
                Vector3 pos = ginv.DragWindow.transform.localPosition; 
                pos.y += count * 10;
                pos.x += count * 10;
                pos.z = 0;

                pos = Math.TruncVector(pos, Axis.X | Axis.Y | Axis.Z);
                ginv.DragWindow.transform.localPosition = pos;
            }
            // The window is read from the registry in both branches. RegisterEvents runs before
            // UpdateGUI, which indexes the registry without checking.
            var ginv2 = GameManager.GuiReference.HunterInventories.OpenWindows[_hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();
            RegisterEvents();
            UpdateGUI();
            ginv2.BuildInventory(_hunter.Profile.Inventory);
        }

        /// <summary>
        /// Calling this repeatedly is harmless because of the _eventsRegistered guard.
        /// </summary>
        private void RegisterEvents()
        {
            if (!_eventsRegistered)
            {
                _hunter.Profile.OnLevelUp += OnProfileChanged;
                _hunter.Profile.OnAimChanged += OnStatChanged;
                _hunter.Profile.OnConstitutionChanged += OnStatChanged;
                _hunter.Profile.OnIntelligenceChanged += OnStatChanged;
                _hunter.Profile.OnMoralChanged += OnStatChanged;
                _hunter.Profile.OnSanityChanged += OnStatChanged;
                _hunter.Profile.OnStrengthChanged += OnStatChanged;
                _hunter.Profile.OnPortraitChanged += OnProfileChanged;
                _hunter.Profile.Inventory.OnChanged += OnChanged;
                _eventsRegistered = true;
            }
        }

        /// <summary>
        /// Once the window is closed and its name removed from the registry, inventory changes are
        /// ignored even though the handler stays attached.
        /// </summary>
        private void OnChanged(Inventory.Inventory inventory)
        {
            if (!GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(_hunter.Profile.Name))
            {
                return;
            }
            var ginv = GameManager.GuiReference.HunterInventories.OpenWindows[_hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();
            ginv.BuildInventory(inventory);
        }

        /// <summary>
        /// Disabling drops all subscriptions; they return only on the next open.
        /// </summary>
        private void OnDisable()
        {
            UnregisterEvents();
        }

        ~OpenHunterBySlot()
        {
            UnregisterEvents();
        }

        private void UnregisterEvents()
        {
            if (_eventsRegistered)
            { 
                _hunter.Profile.OnLevelUp -= OnProfileChanged;
                _hunter.Profile.OnAimChanged -= OnStatChanged;
                _hunter.Profile.OnConstitutionChanged -= OnStatChanged;
                _hunter.Profile.OnIntelligenceChanged -= OnStatChanged;
                _hunter.Profile.OnMoralChanged -= OnStatChanged;
                _hunter.Profile.OnSanityChanged -= OnStatChanged;
                _hunter.Profile.OnStrengthChanged -= OnStatChanged;
                _hunter.Profile.OnPortraitChanged -= OnProfileChanged;
                _hunter.Profile.Inventory.OnChanged -= OnChanged;
                _eventsRegistered = false;
            }
        }

        private void OnProfileChanged()
        {
            if (!GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(_hunter.Profile.Name))
            {
                return;
            }
            UpdateGUI();
        }

        /// <summary>
        /// The changed value is ignored, and any stat change redraws the whole window.
        /// </summary>
        private void OnStatChanged(LimitedInt value)
        {
            OnProfileChanged();
        }

        /// <summary>
        /// Each stat maps to a 120-step slider as value / 120; for example, a current strength of
        /// 60 gives 0.5 on the Green slider, and a Max of 90 gives 0.75 on the Red slider.
        /// </summary>
        private void UpdateGUI()
        {
            var ginv = GameManager.GuiReference.HunterInventories.OpenWindows[_hunter.Profile.Name].GetComponent<HunterInventoryGUIReference>();

            ginv.Header.text = GameManager.Localization.GetString("HunterDetails");

            ginv.HunterName.text = _hunter.Profile.Name;
            ginv.Portrait.spriteName = _hunter.Profile.PortraitIndex.ToString(CultureInfo.InvariantCulture);
            ginv.HunterLevel.text = GameManager.Localization.GetString("HunterLevel") + " " + _hunter.Profile.Level;

            ginv.Stats.AttribSTGreen.numberOfSteps = 120;
            ginv.Stats.AttribSTGreen.sliderValue = _hunter.Profile.CurrentStrength * 1.0f / 120;
            ginv.Stats.AttribSTRed.numberOfSteps = 120;
            ginv.Stats.AttribSTRed.sliderValue = _hunter.Profile.Strength.Max * 1.0f / 120;

            ginv.Stats.AttribAIGreen.numberOfSteps = 120;
            ginv.Stats.AttribAIGreen.sliderValue = _hunter.Profile.CurrentAim * 1.0f / 120;
            ginv.Stats.AttribAIRed.numberOfSteps = 120;
            ginv.Stats.AttribAIRed.sliderValue = _hunter.Profile.Aim.Max * 1.0f / 120;

            ginv.Stats.AttribCOGreen.numberOfSteps = 120;
            ginv.Stats.AttribCOGreen.sliderValue = _hunter.Profile.CurrentConstitution * 1.0f / 120;
            ginv.Stats.AttribCORed.numberOfSteps = 120;
            ginv.Stats.AttribCORed.sliderValue = _hunter.Profile.Constitution.Max * 1.0f / 120;

            ginv.Stats.AttribINGreen.numberOfSteps = 120;
            ginv.Stats.AttribINGreen.sliderValue = _hunter.Profile.CurrentIntelligence * 1.0f / 120;
            ginv.Stats.AttribINRed.numberOfSteps = 120;
            ginv.Stats.AttribINRed.sliderValue = _hunter.Profile.Intelligence.Max * 1.0f / 120;

            ginv.Stats.AttribMOGreen.numberOfSteps = 120;
            ginv.Stats.AttribMOGreen.sliderValue = _hunter.Profile.CurrentMoral * 1.0f / 120;
            ginv.Stats.AttribMORed.numberOfSteps = 120;
            ginv.Stats.AttribMORed.sliderValue = _hunter.Profile.Moral.Max * 1.0f / 120;

            ginv.Stats.AttribSAGreen.numberOfSteps = 120;
            ginv.Stats.AttribSAGreen.sliderValue = _hunter.Profile.CurrentSanity * 1.0f / 120;
            ginv.Stats.AttribSARed.numberOfSteps = 120;
            ginv.Stats.AttribSARed.sliderValue = _hunter.Profile.Sanity.Max * 1.0f / 120;
        }
    }
}
