/*
 * Buys one more ghost storage upgrade for the current HQ, if its storage can still grow and the
 * money suffices. Without the money, it plays the refusal sound and shows a message instead.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    // the upgrade button of the ecto tank: the HQ stores more ectoplasm
    public class UpgradeGhostTank : MonoBehaviour
    {
        private void OnClick()
        {
            int costs = GameManager.Settings.GetInteger("GhostTankUpgradeCosts");

            // At the storage limit, the click does nothing; no money is checked and no message
            // appears.
            if (!GameManager.CurrentHQ.CanExtendStorage(Headquarter.Storage.Ghosts))
            {
                return;
            }

            if (GameManager.Finances.CanAfford(costs))
            {
                GameManager.Finances.Withdraw(costs);
                // The bought count rises first, then listeners and the tank buttons are refreshed
                // to match it.
                GameManager.CurrentHQ.GhostUpgradesBought++;
                GameManager.OnHeadquarterChanged();
                GameManager.GuiReference.Ectotank.UpdateButtons();
            }
            else
            {
                GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"), Color.white, 1f);
            }
        }
    }
}
