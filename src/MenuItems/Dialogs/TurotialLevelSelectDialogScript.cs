namespace Assets.MenuItems.Dialogs
{
    using Levels.SceneLogic;
    using Levels.SceneScripts;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Defines the <see cref="TurotialLevelSelectDialogScript" />
    /// </summary>
    public class TurotialLevelSelectDialogScript : DialogScript
    {
        #region Methods

        /// <summary>
        /// Loads the tutorial for learning how to get in the car
        /// </summary>
        public void LoadGetInCarTutorialLevel()
        {
            // The choice is stored in a static rather than loaded directly.
            // IntroductionLevelScript.Start reads it and clears it once the scene starts.
            LevelManager.UsersChosenLevelToLoad = new GetInCarIntroductionLevel();
            // Each handler sets the level before confirming, so the accept callback already sees
            // the choice.
            OkButtonClicked();
        }

        /// <summary>
        /// Loads the tutorial for learning how to boost
        /// </summary>
        public void LoadBoostTutorialLevel()
        {
            // This follows the same pattern: store the level, then confirm the dialog.
            LevelManager.UsersChosenLevelToLoad = new BoostIntroductionLevel();
            OkButtonClicked();
        }

        /// <summary>
        /// Loads the tutorial for learning about personalities
        /// </summary>
        public void LoadPersonalityTutorialLevel()
        {
            // This follows the same pattern: store the level, then confirm the dialog.
            LevelManager.UsersChosenLevelToLoad = new PersonalityIntroductionLevel();
            OkButtonClicked();
        }

        /// <summary>
        /// Loads the tutorial for learning how to make a U-turn
        /// </summary>
        public void LoadUTurnTutorialLevel()
        {
            // This follows the same pattern: store the level, then confirm the dialog.
            LevelManager.UsersChosenLevelToLoad = new UTurnIntroductionLevel();
            OkButtonClicked();
        }

        /// <summary>
        /// Loads the tutorial for learning about road intersections
        /// </summary>
        public void LoadRoadIntersectionTutorialLevel()
        {
            // This follows the same pattern: store the level, then confirm the dialog.
            LevelManager.UsersChosenLevelToLoad = new RoadIntersectionIntroductionLevel();
            OkButtonClicked();
        }

        /// <summary>
        /// Loads the tutorial for learning about the HUD
        /// </summary>
        public void LoadHudTutolrialLevel()
        {
            // This follows the same pattern: store the level, then confirm the dialog.
            LevelManager.UsersChosenLevelToLoad = new HudIntroductionLevel();
            OkButtonClicked();
        }

        #endregion Methods
    }
}
