/*
 * Refills the current car when clicked, charging the fill price if it is affordable. Otherwise it
 * plays a failure sound and floats a localized not-enough-money text.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class FillCarFuel : MonoBehaviour 
    {
        void OnClick()
        {
            // The check uses the same FillPrice that is then withdrawn, so a failed check leaves
            // the money, the car and the station unchanged.
            if (GameManager.Finances.CanAfford(GameManager.Finances.FillPrice))
            {
                GameManager.Finances.Withdraw(GameManager.Finances.FillPrice);
                GameManager.SoundManager.Play2DSound(Sounds.Cashout, SoundGroup.Effects);
                GameManager.CurrentCar.FillUp();
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.Tanken, SoundGroup.Effects);
                GameManager.GuiReference.Stores.GasStation.UpdateGasPrices();
                GameManager.GuiReference.Stores.GasStation.Close();
            }
            else
            {
                GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"),Color.white, 1f);
            }
        }
    }
}
