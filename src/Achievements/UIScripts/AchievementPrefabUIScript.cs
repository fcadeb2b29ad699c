/*
 * Displays one achievement as a tile. The title shows the name and score, the description is shown
 * as well, the background is green when unlocked and grey otherwise, and a progress slider appears
 * only while the achievement is locked. In banner mode a UnityTimer is created and advanced from
 * this component's Update; after five seconds it fires and destroys both the timer and the tile's
 * game object.
 */
using System;
using Assets.Achievements.Classes;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Achievements.UIScripts
{
    public class AchievementPrefabUIScript : MonoBehaviour
    {
        public Text TitleText;
        public Text DescriptionText;
        public Image BackgroundImage;
        public Slider ProgressSlider;
        /// <summary>
        /// Background colour for unlocked achievements; locked ones use grey.
        /// </summary>
        private readonly Color m_AwardColor = new Color32(12, 132, 3, 255);
        private readonly Color m_DisplayColor = Color.grey;
        private UnityTimer m_Timer;

        public void ShowAchievement(Achievement achievement, GameObject parent, bool showAsBanner)
        {
            if (TitleText != null)
            {
                // For example, "City Lover - (70)".
                TitleText.text = string.Format("{0} - ({1})", achievement.Name, achievement.Score);
            }

            if (DescriptionText != null)
            {
                DescriptionText.text = achievement.Description;
            }

            if (BackgroundImage != null)
            {
                BackgroundImage.color = achievement.HasUnlocked ? m_AwardColor : m_DisplayColor;
            }

            if (ProgressSlider != null)
            {
                ProgressSlider.value = achievement.Progress;
                // The slider is hidden for unlocked achievements, so a finished achievement shows
                // no bar.
                ProgressSlider.gameObject.SetActive(!achievement.HasUnlocked);
            }

            // worldPositionStays is false, so the tile keeps its local layout values under the new
            // parent instead of holding its old world position.
            gameObject.transform.SetParent(parent.transform, false);

            if (showAsBanner)
            {
                // Each banner gets its own timer; tiles shown with showAsBanner false never create
                // one and stay until removed elsewhere.
                m_Timer = ScriptableObject.CreateInstance<UnityTimer>();
                m_Timer.SetInterval(5f);
                m_Timer.Elapsed += M_Timer_Elapsed;
                m_Timer.Begin();
            }
        }

        private void Update()
        {
            // The timer is advanced only here, so it can elapse only while this component receives
            // Update calls.
            if (m_Timer != null)
            {
                m_Timer.Update();
            }
        }

        public int TitleTextSize
        {
            get { return TitleText.fontSize; }
            set { TitleText.fontSize = value; }
        }

        public int DescriptionTextSize
        {
            get { return DescriptionText.fontSize; }
            set { DescriptionText.fontSize = value; }
        }

        /// <summary>
        /// Runs when the five-second banner interval ends and destroys the timer and the whole
        /// tile.
        /// </summary>
        private void M_Timer_Elapsed(object sender, EventArgs e)
        {
            Destroy(m_Timer);
            Destroy(gameObject);
        }
    }
}
