/*
 * Subscribes at Start to the game time simulator's next-day event, and refreshes the main GUI
 * budget display on each new day.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class EndOfWeekCaption : MonoBehaviour
    {
        void Start()
        {
            GameManager.GameTimeSimulator.OnNextDay += OnNextDay;
        }

        void OnNextDay()
        {
            GameManager.GuiReference.MainGui.Budget.Update();
        }

    }
}
