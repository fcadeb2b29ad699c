/*
 * Starts a tutorial scene: Start sets quality, installs the tutorial picked in the select dialog
 * or else the get-in-car one, and ends loading; Update passes each frame to
 * LevelManager.HandleInput, which finishes by updating that level.
 */
namespace Assets.Levels.SceneScripts
{
    using MenuItems.NewUI;
    using SceneLogic;
    using UnityEngine;

    /// <summary>
    /// Defines the <see cref="IntroductionLevelScript" />
    /// </summary>
    public class IntroductionLevelScript : MonoBehaviour
    {
        #region Methods

        /// <summary>
        /// The Start
        /// </summary>
        private void Start()
        {
            LevelManager.SetQuality();

            if (LevelManager.UsersChosenLevelToLoad != null)
            {
                LevelManager.SetLevel(LevelManager.UsersChosenLevelToLoad);
                // Cleared so that a later load with no new pick gets the default tutorial.
                LevelManager.UsersChosenLevelToLoad = null;
            }
            else
            {
                LevelManager.SetLevel(new GetInCarIntroductionLevel());
            }

            LoadingScreen.IsLoading = false;
            PauseMenuScript.Current.PauseMenuGameObject.SetActive(true);
        }

        private void Update()
        {
            LevelManager.HandleInput();
        }

        #endregion Methods
    }
}
