/*
 * Opens the purchase window for the HQ whose ID this marker's AutoToggleHQBuyMarker holds, filling
 * in that HQ's name and price and pausing game time. A blocking menu answers the click with a
 * short scrolling text. An open store, a phone call or a drive make the click do nothing at all.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    // a buy marker of another HQ on the city map (AutoToggleHQBuyMarker): opens the PurchaseHQ window for it
    public class OpenPurchaseHQ : MonoBehaviour
    {
        private tk2dUIItem _uiItem;

        private void Start()
        {
            _uiItem = GetComponent<tk2dUIItem>();
            _uiItem.OnClickUIItem += Clicked;
        }

        private void Clicked(tk2dUIItem clickedUIItem)
        {
            if (GameManager.ContainsState(GameManager.GameState.BlockOtherMenues))
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
                // This is the only refusal here that is shown to the player.
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.StoreOpened) ||
                GameManager.ContainsState(GameManager.GameState.PhoneCall) ||
                GameManager.ContainsState(GameManager.GameState.Driving))
            {
                return;
            }

            int id = GetComponent<AutoToggleHQBuyMarker>().HQID;
            // The ID indexes GameManager.HQs directly and is kept in HQIDToBuy for the window's
            // buy button.
            Headquarter hq = GameManager.HQs[id];
            GameManager.GuiReference.PurchaseHQ.HQIDToBuy = id;
            GameManager.GuiReference.PurchaseHQ.Content.text = hq.Name;
            GameManager.GuiReference.PurchaseHQ.Button.text = GameManager.Finances.GetMoneyText(hq.Price);
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
            GameManager.GuiReference.PurchaseHQ.Show();
            GameManager.PlayGUIClick();
        }
    }
}
