/*
 * Fills a dialog with one pooled achievement tile for each achievement held by AchievementManager.
 * LoadAchievements shows a loading label and asks the manager to build its list. ShowAchievements
 * later checks the manager's state and either shows its unavailable message or, once loading is
 * complete, creates the tiles a single time. ReloadAchievements repeats the load and then passes
 * itself to LevelManager.RemoveReconnectAction through DialogHiding.
 */
using Assets.Achievements.Classes;
using Assets.MenuItems.Dialogs;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Assets.Levels.SceneScripts;

namespace Assets.Achievements.UIScripts
{
    public class AchievementDialogScript : DialogScript
    {
        public GameObject AchievementGridPanel;
        public Text LoadingText;
        /// <summary>
        /// Set once the tiles have been created, so later ShowAchievements calls add no duplicate
        /// tiles.
        /// </summary>
        private bool m_AchievementsLoaded;

        public void LoadAchievements()
        {
            if (LoadingText != null)
            {
                LoadingText.text = "Loading...";
            }

            AchievementManager.Current.InitiliseAchievmentList();
        }

        public override void DialogHiding()
        {
            LevelManager.RemoveReconnectAction(ReloadAchievements);
        }

        public void ReloadAchievements()
        {

            try
            {
                if (gameObject != null)
                {
                    LoadAchievements();
                    // DialogHiding removes this same method from LevelManager's reconnect actions,
                    // so a reconnect-triggered reload does not stay registered.
                    DialogHiding();

                }
            }
            catch
            {
                // do nothing because we want this call to fail if the achievements dialog is no longer avaiable
            }
        }

        public void ShowAchievements()
        {
            // The unavailable message shows only when loading has not completed and the manager
            // reports that achievements cannot be fetched; otherwise the loading label is left as
            // it is.
            if (!AchievementManager.Current.LoadingComplete &&
                !AchievementManager.Current.CanGetAchievements)
            {
                LoadingText.text = AchievementManager.Current.AchievementsUnavailableMessage;
            }

            // Before loading completes this block does nothing. After that it runs once, pulling a
            // tile from the pool for each achievement and parenting it under the grid.
            if (AchievementManager.Current.LoadingComplete && !m_AchievementsLoaded)
            {
                foreach (var achievement in AchievementManager.Current.Achievements)
                {
                    var achievementObject = ObjectPool.GetObject("AchievementPrefab");
                    var achievementScript = achievementObject.GetComponent<AchievementPrefabUIScript>();
                    achievementScript.ShowAchievement(achievement, AchievementGridPanel, false);

                    // Fixed sizes 28 and 20 with best fit turned off make every tile's text the
                    // same size, whatever the text length.
                    achievementScript.TitleTextSize = 28;
                    achievementScript.DescriptionTextSize = 20;

                    achievementScript.TitleText.resizeTextForBestFit = false;
                    achievementScript.DescriptionText.resizeTextForBestFit = false;


                }
                LoadingText.text = string.Empty;
                m_AchievementsLoaded = true;
            }
        }
    }
}
