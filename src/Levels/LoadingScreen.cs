namespace Assets.Levels
{
    using System.Collections.Generic;
    using System.Linq;
    using RoadSegments;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Defines the <see cref="LoadingScreen" />
    /// </summary>
    public static class LoadingScreen
    {
        #region Properties

        /// <summary>
        /// Gets the LoadingScreenPosition
        /// </summary>
        private static Rect LoadingScreenPosition
        {
            get
            {
                // The rectangle is rebuilt on every read, so it follows resolution changes and
                // always covers the whole screen.
                return new Rect(0, 0, Screen.width, Screen.height);
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Defines the IsLoading
        /// </summary>
        public static bool IsLoading;

        /// <summary>
        /// Defines the LoadingScreenImages
        /// </summary>
        public static List<LoadingScreenImage> LoadingScreenImages;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The Show
        /// </summary>
        public static void Show()
        {
            // GUI.DrawTexture only works during an OnGUI pass, so Show must be called from OnGUI.
            // It draws nothing once IsLoading is cleared by the loaded scene's Start.
            if (IsLoading)
            {
                // A new index is drawn on every call, so the chosen image can change between GUI
                // passes. The upper bound is exclusive, so any image can be drawn; with an empty
                // list ElementAt throws.
                var index = RoadManager.Random.Next(0, LoadingScreenImages.Count);

                GUI.DrawTexture(LoadingScreenPosition, LoadingScreenImages.ElementAt(index).Image);
            }
        }

        /// <summary>
        /// The LoadMainGame
        /// </summary>
        public static void LoadMainGame()
        {
            // The flag is set before the load so the loading image draws until the new scene's
            // Start clears it.
            IsLoading = true;
            // Build index 0 is the main game scene. MainLevelScript.Start resets IsLoading there.
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// The LoadTutorial
        /// </summary>
        public static void LoadTutorial()
        {
            IsLoading = true;
            // Build index 1 is the tutorial scene. IntroductionLevelScript.Start resets IsLoading
            // there.
            SceneManager.LoadScene(1);
        }

        #endregion Methods
    }
}
