using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    // on the achievement popup: takes the messages of its fade tweens (Achievements.Show and FadeOut)
    public class AchievementPopup : MonoBehaviour
    {
        /// <summary>
        /// Both panels get the same alpha, so the header and the body fade as one.
        /// </summary>
        void UpdateAlpha(float alpha)
        {
            GameManager.GuiReference.Achievements.AchievePanel.alpha = alpha;
            GameManager.GuiReference.Achievements.HeaderPanel.alpha = alpha;
        }

        void HideAchievement()
        {
            GameManager.GuiReference.Achievements.FadeOut();
        }

        /// <summary>
        /// Runs when the fade ends and deactivates the popup.
        /// </summary>
        void AlphaDone()
        {
            gameObject.SetActive(false);
        }
    }
}
