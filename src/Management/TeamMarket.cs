/*
 * Regenerates the hiring market once per in-game day. It discards the previous offers and then
 * creates six new hunters of random profile type. Each new hunter gets a portrait ID that no
 * hunter in the market, car seats or roster is using. Its attributes are rolled at a level tied to
 * the current game phase and the team's average hunter level. Listeners are notified once, after
 * all six are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Helper;
using UnityEngine;
using HutongGames.PlayMaker;

namespace Selnotor.Ghostcontrol.Management
{
    public class TeamMarket
    {
        public TeamMarket()
        {
            // Every instance subscribes, so a second instance would make UpdateMarket run twice
            // per day.
            GameManager.GameTimeSimulator.OnNextDay += UpdateMarket;
        }

        public void UpdateMarket()
        {
            // The market is emptied first, so the portrait check below only sees hunters added
            // during this call, which keeps the six offers' portraits distinct.
            GameManager.Market.Contents.Clear();

			// Removes the scene objects of the previous offers, recognised by the tag assigned to
			// each new hunter further down.
			var objs = GameObject.FindGameObjectsWithTag("MarketHunter");
            foreach (var gameObject in objs)
            {
                UnityEngine.Object.Destroy(gameObject);
            }

            ActionButton1Click.ResetAll();

            for (int i = 1; i <= 6; i++)
            {
                var chartype = EnumUtil.RandomEnumValue<HunterProfile.ProfileType>();
                var hunter = GameManager.BattleManager.JoinHunter(chartype, false);
                hunter.Index = -1;
                hunter.Gameobject.tag = "MarketHunter";

                var query = GameManager.GameDb.QueryGeneric("SELECT MAX(PortraitID) FROM HunterPortraits");
                if (query.rows.Count == 0)
                    throw new SQLException();

                var maxId = query.rows[0].Get<int>(query.columns[0].name);
                var ids = new List<int>();
                // The candidate portrait IDs are every integer from 1 to the largest ID in the
                // table.
                for (int j = 1; j <= maxId; j++)
                {
                    ids.Add(j);
                }

                // Removes the IDs already in use. If every ID is taken, ids is empty and ids[0]
                // throws ArgumentOutOfRangeException.
                ids.RemoveAll(p => GameManager.Market.Contents.Any(m => (m.Value as HunterItem).ReferencedHunter.Profile.PortraitIndex == p));
                ids.RemoveAll(p => GameManager.CarSeats.Contents.Any(m => (m.Value as HunterItem).ReferencedHunter.Profile.PortraitIndex == p));
                ids.RemoveAll(p => GameManager.Roster.Contents.Any(m => (m.Value as HunterItem).ReferencedHunter.Profile.PortraitIndex == p));

                ids.Shuffle();

                hunter.Profile.PortraitIndex = ids[0];

                // The floor rises by one per phase, from 0 up to 4, with a ceiling of 100. For
                // example, an average level of 2 in phase Three gives 2 - 1 = 1, which is raised
                // to the floor of 2.
                switch (GameManager.Phase)
                {
                    case GameManager.GamePhase.One:
                        hunter.Profile.RandomizeAttributes(Mathf.Clamp(GameManager.GetAverageHunterLevel() - 1, 0, 100));
                        break;
                    case GameManager.GamePhase.Two:
                        hunter.Profile.RandomizeAttributes(Mathf.Clamp(GameManager.GetAverageHunterLevel() - 1, 1, 100));
                        break;
                    case GameManager.GamePhase.Three:
                        hunter.Profile.RandomizeAttributes(Mathf.Clamp(GameManager.GetAverageHunterLevel() - 1, 2, 100));
                        break;
                    case GameManager.GamePhase.Four:
                        hunter.Profile.RandomizeAttributes(Mathf.Clamp(GameManager.GetAverageHunterLevel() - 1, 3, 100));
                        break;
                    case GameManager.GamePhase.Five:
                        hunter.Profile.RandomizeAttributes(Mathf.Clamp(GameManager.GetAverageHunterLevel() - 1, 4, 100));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var hunterItem = new HunterItem() {ReferencedHunter = hunter};
                // Each hunter goes into the first free slot, so the six fill consecutive empty
                // slots of the just-cleared market.
                GameManager.Market.Contents.Add(GameManager.Market.GetFirstEmptySlotID(), hunterItem);
            }

            // Listeners are notified once, after all six offers exist.
            GameManager.Market.Changed();
        }
    }
}
