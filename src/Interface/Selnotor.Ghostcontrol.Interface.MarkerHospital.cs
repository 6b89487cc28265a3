/*
 * Handles clicks on the hospital map marker. Some game states block the click; while driving, the
 * current route is aborted toward the hospital; otherwise a route is started, or arrival runs at
 * once if the team is already at this marker. On arrival, time is paused, missing sanity and
 * debuff counts are summed over the hunters in the car, the treatment is priced from settings
 * scaled by game phase, and the hospital window is filled and shown. OnArrive subscribes itself to
 * CityPathfinding.OnArrive and removes itself when it runs.
 */
using UnityEngine;
using System.Collections.Generic;

using Garvetra.Core;

using Selnotor.Ghostcontrol.Management;

using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Interface
{
    public class MarkerHospital : MonoBehaviour
    {            
        /// <summary>
        /// Fetched in Start, so a tk2dUIItem must be on the same object.
        /// </summary>
        private tk2dUIItem uiItem;

        private void Start()
        {
            uiItem = GetComponent<tk2dUIItem>();
            uiItem.OnClickUIItem += Clicked;
        }

        private void Clicked (tk2dUIItem clickedUIItem)
        {   
            // Checks run in order: the blocked-menu state shows a short floating text, while the
            // store and phone-call states return silently.
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
                return;
            }
            
            if (GameManager.ContainsState(GameManager.GameState.StoreOpened))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.PhoneCall))
            {
                return;
            }
            
            // While driving, the route is redirected via Abort with the hospital marker, and the
            // result is handled by the same OnArrive.
            if (GameManager.ContainsState(GameManager.GameState.Driving))
            {
                GameManager.CityPathfinding.Abort(GameManager.MarkerManager.GetMarker().Hospital);
                GameManager.CityPathfinding.OnArrive += OnArrive;
                return;
            }
            
            // Time is set to normal speed before travel starts; OnArrive pauses it again.
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
            
            // If the team is already at this marker, travel is skipped and the window opens
            // directly.
            if (GameManager.CurrentTeamPositionOnMap != gameObject)
            {
                GameManager.CityPathfinding.OnArrive += OnArrive;
                GameManager.CityPathfinding.StartRoute(GameManager.MarkerManager.GetMarker().Hospital);
            }
            else
            {
                OnArrive();
            }
        }

        private void OnArrive()
        {
            // Detaches first, so a later arrival elsewhere does not reopen this window; every
            // click that travels adds the handler again.
            GameManager.CityPathfinding.OnArrive -= OnArrive;
            
            // When lastNodeAbort is set, the team is placed at the hospital marker even if the
            // route counts as aborted below.
            if (GameManager.CityPathfinding.lastNodeAbort)
            {
                GameManager.CurrentTeamPositionOnMap = GameManager.MarkerManager.GetMarker().Hospital;
            }
            
            // An aborted route never shows the hospital window.
            if (GameManager.CityPathfinding.Aborted)
            {
                return;
            }

            GameManager.CurrentTeamPositionOnMap = gameObject;

            var hunter = GameManager.GetHunterInCar();
            
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
            GameManager.CurrentCar.FuelWarning = true;
                
            // Example: two hunters with sanity 7/10 and 10/10 and with 2 and 0 debuffs give
            // sanitySum = 3 and debuffSum = 2.
            int debuffSum = 0;
            int sanitySum = 0;
            foreach (Management.Hunter h in hunter)
            {
                if (h.Profile.CurrentSanity < h.Profile.Sanity.Max)
                {
                    sanitySum += (h.Profile.Sanity.Max - h.Profile.CurrentSanity);
                }

                if (h.Profile.GetDebuffCount() > 0)
                {
                    debuffSum += h.Profile.GetDebuffCount();
                }
            }
                    
            // price = debuffs × PriceRemoveDebuff × phase + missing sanity ×
            // PriceRestoreSanityPoint × phase. For example, with 2 debuffs at 50, 3 sanity at 20
            // and phase 2: 200 + 120 = 320.
            var treatDHPrice = debuffSum * (GameManager.Settings.GetInteger("PriceRemoveDebuff") * (int) GameManager.Phase);
            treatDHPrice += sanitySum * (GameManager.Settings.GetInteger("PriceRestoreSanityPoint") * (int) GameManager.Phase);

            // The prefixed values are handed unchanged to Strings.FormatEx together with
            // DefaultResources; the count entries are inserted as plain numbers.
            var replacements = new Dictionary<string, string>
            { 
                {"[HighlightBlue]", "s:HighlightBlue"},
                {"[HighlightOrange]", "s:HighlightOrange"},
                {"[NoColor]", "[-]" },

                {"[HospitalName]", "c:HospitalName" },

                {"[Price]", "l:Price"},
                {"[Debuffs]", "l:Debuffs"},
                {"[DebuffsValue]", debuffSum.ToString()},
                
                {"[SanityHealed]", "l:SanityHealed"},
                {"[SanityHealedValue]", sanitySum.ToString()},
                
                {"[PriceValue]", GameManager.Finances.GetMoneyText(treatDHPrice)}
            };

            GameManager.GuiReference.Hospital.Content.text = Strings.FormatEx( 
                "[HighlightOrange][HospitalName][NoColor]\n" + 
                "\n" + 
                "[HighlightBlue][Debuffs]:[NoColor] [DebuffsValue]\n" +
                "[HighlightBlue][SanityHealed]:[NoColor] [SanityHealedValue]",
                replacements,
                GameManager.DefaultResources
            );
                    
            GameManager.GuiReference.Hospital.Price = treatDHPrice;
            // A zero price labels the button with the localized "Close" instead of a money amount.
            GameManager.GuiReference.Hospital.Button.text = treatDHPrice > 0 ? GameManager.Finances.GetMoneyText(treatDHPrice) : GameManager.Localization.GetString("Close");
            GameManager.GuiReference.Hospital.Show();

            GameManager.PlayGUIClick();
        }
    }
}
