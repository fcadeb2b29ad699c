/*
 * Starts a game from the main menu, and constructing the item puts the road manager into its menu
 * state. A press does more only when the IsSteamClientRunning check passes. Then it clears dialogs
 * and messages and either takes a first-time player through a welcome dialog into the tutorial, or
 * opens the character carousel with a static camera and hidden menu items. When the carousel
 * callback fires, it restores the camera, pause menu and menu items, and then calls PlayMainGame.
 * That starts the game type from SelectGameType, selects the nearest car and adds the game and HUD
 * menus.
 */
using Assets.Camera;
using Assets.CarouselSelector.UI;
using Assets.Instructions;
using Assets.Levels;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.ScrollingMenu;
using UnityEngine;

namespace Assets.MenuItems
{
    public class PlayGameMenuItem : MenuItem
    {
        /// <summary>
        /// Kept so the welcome dialog's callback can destroy that dialog's game object.
        /// </summary>
        private Dialog m_Dialog;

        #region Constructors
        public PlayGameMenuItem()
        {
            // Constructing the item calls StartMenu, so every instance, including a time-trial
            // one, has this side effect.
            RoadManager.StartMenu();
        }
        #endregion
        #region Overrides 
        public override string Text
        {
            get
            {
                return ("Play Game");
            }
        }

        public override string IconName
        {
            get
            {
                return ("PlayMenuIcon");
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (RoadManager.IsSteamClientRunning())
            {
                DialogController.HideAllDialogs();  
                InformationMessageManager.ClearAllMessages();

                if (Player.Current.HasPlayedBefore == false)
                {
                    // Only acceptance continues. HasPlayedBefore is set inside the callback, so
                    // closing the dialog any other way leaves the player marked as new.
                    m_Dialog = Dialog.Show("Welcome", "As you are new to the game \nwe will start by going through the tutorial levels", "OK", "", dialogResult =>
                    {
                        if (dialogResult == DialogResult.Accepted)
                        {
                            MusicManager.PauseMenuMusic();
                            Player.Current.EnforceSettings();
                            // Setting this before loading the tutorial means the next Play press
                            // goes to the carousel instead.
                            Player.Current.HasPlayedBefore = true; 
                            DialogController.DestroyCurrentDialog(m_Dialog.DialogGameObject);
                            LoadingScreen.LoadTutorial();
                        }
                    }, true, true);
                }
                else
                {
                    RoadManager.CharacterSelect();
                    MobileCamera.Current.AddCameraController(new StaticCamera());
                    // The canvas target is raised 0.3 units on y above the carousel's own canvas
                    // position.
                    CameraTransitionManager.SetCameraPosition(CarouselUIScript.Current.CameraPosition, CarouselUIScript.Current.CanvasPosition + new Vector3(0f, 0.3f, 0f));
                    ScrollingMenuPanelScript.Current.DestroyVisibleDialogs();
                    // Menu items stay hidden while the carousel is open and are turned back on in
                    // its callback.
                    MenuControllerScript.ShowMenuItems = false;
                    CarouselUIScript.Current.Show(delegate
                    {
                        MobileCamera.Current.RemoveCameraController();
                        MusicManager.PauseMenuMusic();
                        Player.Current.EnforceSettings();
                        PauseMenuScript.Current.PauseMenuGameObject.SetActive(true);
                        MenuControllerScript.ShowMenuItems = true;
                        // Runs last, after the static camera controller added above has been
                        // removed and the settings enforced.
                        PlayMainGame();
                    });
                }
            }
        }

        /// <summary>
        /// Lets subclasses pick the mode, while the base starts the normal game.
        /// </summary>
        protected virtual void SelectGameType()
        {
            RoadManager.PlayGame();
        }

        private void PlayMainGame()
        {
            Player.Current.EnforceSideOfRoad();
            // The mode is chosen after the side of the road is enforced and before the nearest car
            // is selected, so a subclass's choice takes effect before a car is picked.
            SelectGameType();
            RoadManager.SelectNearestCar();
            
            MenuControllerScript.AddGameMenus();
            MenuControllerScript.AddHudMenuItems();
            MenuControllerScript.ShowTimer = true;
            CameraTransitionManager.SetMainCameraToDefaultSettings();
        }

        public override bool ShouldShow
        {
            get { return true; }
        }
 
        public override bool ShouldHighlight
        {
            get { return false; }
        }

        #endregion
    }
}
