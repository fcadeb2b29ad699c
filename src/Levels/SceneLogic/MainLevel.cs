/*
 * Builds the free-play main maze and keeps it running. Initialize sets up the shared RoadManager
 * for the main maze with car selection, default patience and GPS turned on. It then adds points of
 * interest and ducks, starts the road menu, sets up camera transitions and actions, and shows a
 * two-button menu. UpdateLevel then advances the road, camera-transition and message managers each
 * frame.
 */
using Assets.Camera;
using Assets.Ducks;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.RoadSegments;
using Assets.Utilities;

namespace Assets.Levels.SceneLogic
{
    public class MainLevel : ILevel
    {
        /// <summary>
        /// Set to false by Initialize and read through IsLevelComplete.
        /// </summary>
        private bool m_IsLevelComplete;


        public void Initialize()
        {
            RoadManager.Initlaize(MazeType.MainMaze, 80, null, true);
            RoadManager.CanUserSelectCar = true;
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;
            RoadManager.IsGpsEnabled = true;
            RoadManager.AddMainPointsOfInterest();
            DuckManager.Current.AddDucks();
            RoadManager.StartMenu();

            CameraTransitionManager.Initilize();

            MobileCamera.Current.AddAllCameraActions();
            ShowMenu();

            m_IsLevelComplete = false;
        }


        public void UpdateLevel()
        {
            RoadManager.UpdateManager();
            CameraTransitionManager.Update();
            Instructions.InformationMessageManager.Update();
        }


        public UnityEngine.Vector3 CameraStartPosition => new(8.4f, 4.5f, 2.6f);
        /// <summary>
        /// Unit quaternion turning about the x axis only, by roughly 74 degrees (2·asin 0.6), with
        /// no yaw or roll.
        /// </summary>
        public UnityEngine.Quaternion CameraStartRotation => new(0.6f, 0.0f, 0.0f, 0.8f);

        public bool IsLevelComplete => m_IsLevelComplete;


        public void LoadNextLevel()
        {
        }


        public string LevelCompleteMessage => "You made it to the destination";


        public void CleanUp()
        {
        }

        /// <summary>
        /// Leaves resetting to RoadManager and does not rerun Initialize, so the menu and camera
        /// actions are not rebuilt here.
        /// </summary>
        public void Reset()
        {
            RoadManager.ResetCurrentLevel();
        }


        private void ShowMenu()
        {
            // Clearing first keeps a repeated Initialize from stacking duplicate buttons.
            MenuControllerScript.ClearMenuItems();
            MenuControllerScript.AddButtonToScreen(new MenuItems.PlayGameMenuItem());
            MenuControllerScript.AddButtonToScreen(new MenuItems.PlayTimeTrialMenuItem());

            MenuControllerScript.HighlightFirstMenuItem();
            MenuControllerScript.ShowHud = false;
            MenuControllerScript.ShowTimer = false;
        }
    }
}
