/*
 * Keeps a hunter's team HUD entry and 3D battle controller in step with its HunterProfile. The
 * constructor subscribes handlers to the profile's change events. Each handler looks up the HUD
 * entry by Index, returns quietly if there is none, and otherwise redraws its bars or pips.
 * UpdateAll pushes every current value at once. ResetRound restores action and move points at the
 * start of a round according to the stun count. UpdateIcons colours the weapon, trap and sensor
 * icons. Index, and the hunter controller used by ResetRound and by OnAPChanged in battle, must be
 * set before these run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using Selnotor.Ghostcontrol.Inventory;

using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;

namespace Selnotor.Ghostcontrol.Management
{
    using SimpleSQL;
    /// <summary>
        /// This holds all logical and UI data regarding a specific hunter
        /// it uses hunter profile internally
    /// </summary>
    public class Hunter
    {
        /// <summary>
        /// Position of the hunter on the map
        /// </summary>
        public Vertex<VertexData> Position;
        public GameObject Gameobject;
        /// <summary>
        /// 3d hunter controller
        /// </summary>
        public Selnotor.Ghostcontrol.GameMechanics.Hunter hunter;

        /// <summary>
        /// profile reference :
        /// currently name and attribs are stored a GUI values,
        /// herefore some logic is required to initialize the profile
        /// </summary>
        public HunterProfile Profile;

        /// <summary>
        /// index in team  0 - 2
        /// </summary>
        public int Index;

         /// <summary>
        /// constructor which assigns needed events
        /// only events are assigned, no values
        /// </summary>
       public Hunter()
       {
            // The profile is given this hunter here, and its Hunter field is assigned again at the
            // end of the constructor.
            this.Profile = new HunterProfile(this);

            this.Profile.OnStrengthChanged += this.OnChangeStrength;
            this.Profile.OnAimChanged += this.OnChangeAim;
            this.Profile.OnConstitutionChanged += this.OnConstitutionChanged;
			this.Profile.OnIntelligenceChanged += this.OnIntelligenceChanged;
            this.Profile.OnMoralChanged += this.OnMoralChanged;

            this.Profile.OnAPChanged += this.OnAPChanged;
            this.Profile.OnSanityChanged += this.OnSanityChanged;
			this.Profile.OnPortraitChanged += this.OnPortraitChanged;
            this.Profile.Hunter = this;
        } 

        /// <summary>
        /// The handlers only run when the profile raises a change, so this redraws every bar, the
        /// AP pips and the portrait, for example after Index has been assigned.
        /// </summary>
        public void UpdateAll()
        {
            this.OnChangeStrength(this.Profile.Strength);
            this.OnChangeAim(this.Profile.Aim);
            this.OnConstitutionChanged(this.Profile.Constitution);
            this.OnIntelligenceChanged(this.Profile.Intelligence);
            this.OnMoralChanged(this.Profile.Moral);
            this.OnAPChanged(this.Profile.CurrentAPs);
            this.OnSanityChanged(this.Profile.Sanity);
            this.OnPortraitChanged();
        }

        public void OnAPChanged(int value)
        {
            // AP display is only updated during the player's part of a battle; during an NPC turn
            // or outside a battle it does nothing.
            if (GameManager.ContainsState(GameManager.GameState.NPCTurn) || !GameManager.ContainsState(GameManager.GameState.Battle))
                return;

            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            // Two pips show points: a value of 1 shows only AP1, and 2 or more shows both.
            hunterGui.AP1.gameObject.SetActive(value >= 1);
            hunterGui.AP2.gameObject.SetActive(value >= 2);

            this.hunter.SetActiveAPDisplay(value);
            // The current hunter is matched by Index. When that hunter has 0 AP and no move points
            // left outside the tutorial level, the action resets to Select, the range highlight is
            // cleared, and the AP buttons in the hunting bar are disabled.
            if (value == 0 && !this.Profile.HasRemainingMPs() && !GameManager.BattleManager.tutorialLevel && GameManager.BattleManager.CurrentHunter.Index == this.Index)
            {
                GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                GameManager.BattleManager.UpdateAPCursor(true);
                GameManager.BattleManager.HighlightActionRange(false);

                //Turn off hunting bar's interaction for the current character due to a lack of action points
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtonsWithAP(false);
            }
        }

        private void OnPortraitChanged()
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            // The gender is looked up from the portrait in the database. The sprite name is the
            // portrait index as text, so portrait 7 uses sprite "7".
            hunterGui.Name.text = this.Profile.Name;
            this.AdjustGender();
            hunterGui.Portrait.spriteName = this.Profile.PortraitIndex.ToString();
        }

        private void OnChangeStrength(LimitedInt strength)
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            // The attribute bars share a scale of 120. A current strength of 60 gives a green
            // slider at 0.5, and the red slider shows the maximum on the same scale.
            hunterGui.AttribSTGreen.numberOfSteps = 120;
            hunterGui.AttribSTGreen.sliderValue = this.Profile.CurrentStrength * 1f / 120f;

            hunterGui.AttribSTRed.numberOfSteps = 120;
            hunterGui.AttribSTRed.sliderValue = (this.Profile.Strength.Max * 1f) / 120f;
        }

        private void OnChangeAim(LimitedInt aim)
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            hunterGui.AttribAIGreen.numberOfSteps = 120;
            hunterGui.AttribAIGreen.sliderValue = (this.Profile.CurrentAim * 1f) / 120f;

            hunterGui.AttribAIRed.numberOfSteps = 120;
            hunterGui.AttribAIRed.sliderValue = (this.Profile.Aim.Max * 1f) / 120f;
        }

        private void OnConstitutionChanged(LimitedInt constitution)
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            hunterGui.AttribCOGreen.numberOfSteps = 120;
            hunterGui.AttribCOGreen.sliderValue = (this.Profile.CurrentConstitution * 1f) / 120f;

            hunterGui.AttribCORed.numberOfSteps = 120;
            hunterGui.AttribCORed.sliderValue = (this.Profile.Constitution.Max * 1f) / 120f;
        }

        private void OnIntelligenceChanged(LimitedInt intelligence)
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            hunterGui.AttribINGreen.numberOfSteps = 120;
            hunterGui.AttribINGreen.sliderValue = (this.Profile.CurrentIntelligence * 1f) / 120f;

            hunterGui.AttribINRed.numberOfSteps = 120;
            hunterGui.AttribINRed.sliderValue = (this.Profile.Intelligence.Max * 1f) / 120f;
        }

        private void OnMoralChanged(LimitedInt intelligence)
        {
            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            if (hunterGui == null)
                return;

            hunterGui.AttribMOGreen.numberOfSteps = 120;
            hunterGui.AttribMOGreen.sliderValue = (this.Profile.CurrentMoral * 1f) / 120f;

            hunterGui.AttribMORed.numberOfSteps = 120;
            hunterGui.AttribMORed.sliderValue = (this.Profile.Moral.Max * 1f) / 120f;

        }

        private void OnSanityChanged(LimitedInt sanity)
        {

            HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);
            if (hunterGui == null)
                return;

            hunterGui.AttribSAGreen.numberOfSteps = 120;
            hunterGui.AttribSAGreen.sliderValue = (this.Profile.CurrentSanity * 1f) / 120f;
            hunterGui.AttribSARed.numberOfSteps = 120;
            hunterGui.AttribSARed.sliderValue = (this.Profile.Sanity.Max * 1f) / 120f;

            // The world-space life bar has one step per sanity point and shows value over maximum.
            // With a max of 40 and a value of 30, it has 40 steps and a slider value of 0.75.
            if (this.hunter != null)
            {
                this.hunter.Lifebar.numberOfSteps = this.Profile.Sanity.Max;
                this.hunter.Lifebar.sliderValue = (this.Profile.Sanity.Value * 1f) / (this.Profile.Sanity.Max * 1f);
            }
        }

        public void ResetRound()
        {
            // A stun of 2 or more costs the whole round: 0 AP and 0 MP. A stun of 1 leaves 1 AP
            // unless the hunter is panicking. Without a stun the MPs are cleared and the APs are
            // refreshed, unless the hunter is panicking.
            if (this.Profile.Stunned >= 2)
            {
                this.Profile.Stunned -= 2;
                this.Profile.CurrentAPs = 0;
                // The profile's AP callback is called directly so the HUD pips follow the new
                // value.
                this.Profile.OnAPChanged(0);
                this.Profile.CurrentMPs = 0;
            }
            else
            {
                if (this.Profile.Stunned >= 1)
                {
                    this.Profile.Stunned--;
                    if (!this.Profile.isPanicking)
                    {
                        this.Profile.CurrentAPs = 1;
                        this.Profile.OnAPChanged(1);
                    }
                    this.Profile.CurrentMPs = 0;
                }
                else
                {
                    this.Profile.CurrentMPs = 0;
                    if (!this.Profile.isPanicking)
                        this.Profile.RefreshAP();
                }
            }

            // Whichever branch ran, the stun is cleared here, so the counts above only affect the
            // round being reset.
            this.Profile.Stunned = 0;
            this.hunter.SetCorrectIdleAnimation(Selnotor.Ghostcontrol.GameMechanics.Hunter.BattleStance.Idle);
            // Per-round flags for hit, guard and forced movement are cleared so they do not carry
            // into the next round.
            this.Profile.HasBeenHit = false;
            this.Profile.guard = false;
            this.Profile.forcedMovement = false;
        }

        public void AdjustGender()
        {
            // The query reads the first row with no count check, so a HunterPortraits row must
            // exist for the current PortraitIndex.
            SimpleDataTable table = GameManager.GameDb.QueryGeneric("SELECT IsMale FROM HunterPortraits WHERE PortraitID = ?", this.Profile.PortraitIndex);

            // IsMale equal to 1 means Male; any other stored value falls through to Female.
            if (DatabaseHelper.Get<int>(table.rows[0], "IsMale") == 1)
                this.Profile.Gender = Gender.Male;
            else
                this.Profile.Gender = Gender.Female;
        }

        /// <summary>
        /// Handles the different colors of item icons in the in battle hud.
        /// </summary>
        public void UpdateIcons()
        {
            // Only team slots 0 to 2 have a HUD entry, so any other index leaves the icons
            // untouched.
            if (this.Index < 0 || this.Index > 2)
                return;
            
            var hunterGUI = GameManager.GuiReference.Team.HunterGUIByIndex(this.Index);

            //Weapon
            if (this.Profile.wieldsWeapon())
                hunterGUI.WeaponSymbol.color = Color.green;
            else if (this.Profile.Inventory.Contents.Any(kv => kv.Value is Weapon))
                hunterGUI.WeaponSymbol.color = Color.yellow;
            else
                hunterGUI.WeaponSymbol.color = Color.red;

            //Trap
            if (this.Profile.wieldsTrap())
                hunterGUI.TrapSymbol.color = Color.green;
            else
            {
                // When no trap is equipped, the trap icon is yellow only if a carried trap still
                // has room. A trap with capacity 2 and 2 ghosts inside does not count.
                List<Trap> traps = new List<Trap>();
                List<Trap> validTraps = new List<Trap>();

                traps.AddRange(
                    this.Profile.Inventory.Contents.Where(kv => kv.Value is Trap).Select(kv => kv.Value).Cast<Trap>());

                foreach (var trap in traps.Where(trap => trap.Capacity > trap.CurrentAmountGhostsInside))
                {
                    validTraps.Add(trap);
                    // The search stops at the first trap with room, so validTraps holds at most
                    // one entry and serves only as a found/not-found test.
                    break;
                }

                if (validTraps.Count == 0)
                    hunterGUI.TrapSymbol.color = Color.red;
                else
                    hunterGUI.TrapSymbol.color = Color.yellow;
            }

            //Sensor
            if (this.Profile.wieldsScanner())
                hunterGUI.SensorSymbol.color = Color.green;
            else if (this.Profile.Inventory.Contents.Any(kv => kv.Value is Sensor))
                hunterGUI.SensorSymbol.color = Color.yellow;
            else
                hunterGUI.SensorSymbol.color = Color.red;
        }
    }
}
