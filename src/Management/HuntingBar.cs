/*
 * Maps each Button value to its NGUI button, so callers can switch one button, all buttons, or
 * only the group that costs action points or the group that doesn't. Every switch goes through
 * GetButton, which throws on a value it has no case for. Clicks flow the other way: the clicked
 * button calls Click, which raises OnButtonClicked for any subscribed listener.
 */
using System;

namespace Selnotor.Ghostcontrol.Management
{
    /**
     * The action bar of the battle interface.
     * Enables and disables its buttons and tells the BattleManager which button was clicked.
     */
    [Serializable]
    public class HuntingBar
    {
        /// <summary>
        /// Each value needs a case in GetButton and a place in ButtonsWithAP or ButtonsWithoutAP,
        /// or the group setters won't touch it. The nine values are split seven and two.
        /// </summary>
        public enum Button
        {
            MoveWeapon,
            Door,
            Light,
            SetTrap,
            PickupTrap,
            Escape,
            Guard,
            Sensor,
            EndOfTurn
        }

        public delegate void ButtonClickedEvent(Button button);

        /// <summary>
        /// Stays null until a listener subscribes; Click checks for that case.
        /// </summary>
        public event ButtonClickedEvent OnButtonClicked;

        public UIImageButton ButtonMoveWeapon;
        public UIImageButton ButtonDoor;
        public UIImageButton ButtonLight;
        public UIImageButton ButtonSetTrap;
        public UIImageButton ButtonPickupTrap;
        public UIImageButton ButtonEscape;
        public UIImageButton ButtonGuard;
        public UIImageButton ButtonSensor;
        public UIImageButton ButtonEndOfTurn;

        // buttons whose action costs an action point
        private static readonly Button[] ButtonsWithAP = { Button.MoveWeapon, Button.Door, Button.Light, Button.SetTrap, Button.PickupTrap, Button.Guard, Button.Sensor };
        /// <summary>
        /// Kept as a separate group so these two can stay enabled, for example, while
        /// SetStateForAllButtonsWithAP(false) turns the other seven off.
        /// </summary>
        private static readonly Button[] ButtonsWithoutAP = { Button.Escape, Button.EndOfTurn };

        private UIImageButton GetButton(Button button)
        {
            switch (button)
            {
                case Button.MoveWeapon:
                    return this.ButtonMoveWeapon;
                case Button.Door:
                    return this.ButtonDoor;
                case Button.Light:
                    return this.ButtonLight;
                case Button.SetTrap:
                    return this.ButtonSetTrap;
                case Button.PickupTrap:
                    return this.ButtonPickupTrap;
                case Button.Escape:
                    return this.ButtonEscape;
                case Button.Guard:
                    return this.ButtonGuard;
                case Button.Sensor:
                    return this.ButtonSensor;
                case Button.EndOfTurn:
                    return this.ButtonEndOfTurn;
                default:
                    // Reached only by a value cast from an int outside the enum.
                    throw new ArgumentOutOfRangeException("button");
            }
        }

        public void EnableButton(Button button)
        {
            this.GetButton(button).isEnabled = true;
        }

        public void DisableButton(Button button)
        {
            this.GetButton(button).isEnabled = false;
        }

        /// <summary>
        /// The two groups together cover all nine buttons.
        /// </summary>
        public void SetStateForAllButtons(bool state)
        {
            this.SetStateForAllButtonsWithAP(state);
            this.SetStateForAllButtonsWithoutAP(state);
        }

        public void SetStateForAllButtonsWithAP(bool state)
        {
            foreach (Button button in ButtonsWithAP)
            {
                this.GetButton(button).isEnabled = state;
            }
        }

        public void SetStateForAllButtonsWithoutAP(bool state)
        {
            foreach (Button button in ButtonsWithoutAP)
            {
                this.GetButton(button).isEnabled = state;
            }
        }

        /**
         * Called by the button that was clicked; tells every listener which one it was.
         */
        public void Click(Button button)
        {
            // The null check makes a click with no subscriber do nothing instead of throwing.
            if (this.OnButtonClicked != null)
            {
                this.OnButtonClicked(button);
            }
        }
    }
}
