/*
 * Subscribes to the game time simulator's next-day event in Start; each new day it refreshes the
 * newspaper and adds a localized market-update line to the battle log in white.
 */
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Demo
{
    public class NewsEntries : MonoBehaviour
    {

        // Use this for initialization

        private void Start()
        {
            GameManager.GameTimeSimulator.OnNextDay += OnNextDay;
        }

        private void OnNextDay()
        {
            GameManager.Newspaper.UpdateNews();
            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMarketUpdate"), Color.white);
        }
    }
}
