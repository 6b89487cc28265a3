/*
 * Charges the price of the hospital window. If the price can be paid, it clears the debuffs of
 * every hunter in the car and restores their full sanity. The window hides in every case.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    // the hospital window's only button: pays the price MarkerHospital set and heals the team in the car, then closes
    public class PayHospital : MonoBehaviour
    {
        private void OnClick()
        {
            int price = GameManager.GuiReference.Hospital.Price;

            // With a price of 0 or less, neither the payment nor the refusal happens, and the
            // window just closes without healing anyone.
            if (price > 0 && GameManager.Finances.CanAfford(price))
            {
                GameManager.Finances.Withdraw(price);

                foreach (Management.Hunter hunter in GameManager.GetHunterInCar())
                {
                    hunter.Profile.RemoveDebuffs();
                    hunter.Profile.CurrentSanity = hunter.Profile.Sanity.Max;
                }
            }
            else if (price > 0)
            {
                GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"), Color.white, 1f);
            }

            GameManager.GuiReference.Hospital.Hide();
        }
    }
}
