/*
 * Buys the headquarters chosen in the purchase window and moves the player into it. If the price
 * is affordable, it is withdrawn and the current HQ switches to HQIDToBuy. The HQ scene and that
 * HQ's level then load, the team view, music and map markers update, and background activity
 * enters the new HQ. If the price is not affordable, a NotEnoughMoney message is shown instead.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class PurchaseHQ : MonoBehaviour
    {
        private void OnClick()
        {
            var price = GameManager.HQs[GameManager.GuiReference.PurchaseHQ.HQIDToBuy].Price;

            if (GameManager.Finances.CanAfford(price))
            {
                GameManager.Finances.Withdraw(price);

                // Stored ectoplasma is read from the old HQ before the switch and written to the
                // new one after the change event, so the amount carries over.
                int store = GameManager.CurrentHQ.StoredEctoplasma;
                GameManager.CurrentHQID = GameManager.GuiReference.PurchaseHQ.HQIDToBuy;
                GameManager.OnHeadquarterChanged.Invoke();
                GameManager.CurrentHQ.StoredEctoplasma = store;

                GameManager.GuiReference.PurchaseHQ.Hide();
                GameManager.SceneManager.LoadScene(SceneManager.Scene.HQ);
                // HQ ids 0, 1 and 2 load levels 13, 14 and 15; any other id loads no level.
                switch (GameManager.CurrentHQID)
                {
                    case 0:
                        GameManager.Level.LoadLevel(13);
                        break;
                    case 1:
                        GameManager.Level.LoadLevel(14);
                        break;
                    case 2:
                        GameManager.Level.LoadLevel(15);
                        break;
                }
                GameManager.AchievementController.AchievementHQ();
                GameManager.HQBackgroundActivityManager.updateTeam();
                GameManager.GuiReference.Team.Show();
                GameManager.MusicLoop.FadeOut();
                GameManager.MusicLoop.NextTrack = 5;
                GameManager.MusicLoop.Restart();

                GameManager.CurrentTeamPositionOnMap = GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID];
                GameManager.MarkerManager.GetMarker().Team.transform.localPosition =
                    GameManager.MarkerManager.GetMarker().HQs[GameManager.CurrentHQID].transform.localPosition;

                GameManager.HQBackgroundActivityManager.EnterHQ();
            }
            else
            {
                GameManager.ScrollingCombatText.HUDText(
                    GameManager.Localization.GetString("NotEnoughMoney"),
                    Color.white, 1.0f);
            }
        }
    }
}
