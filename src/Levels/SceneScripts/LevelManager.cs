namespace Assets.Levels.SceneScripts
{
    using System;
    using System.Collections.Generic;
    using Characters;
    using DG.Tweening;
    using Instructions;
    using Leaderboards;
    using MenuItems.Dialogs;
    using MenuItems.NewUI;
    using MenuItems.NewUI.ButtonMenu;
    using PointsOfInterest;
    using RoadSegments;
    using Store;
    using Trains;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Utilities;

    /// <summary>
    /// Defines the <see cref="LevelManager" />
    /// </summary>
    public static class LevelManager
    {
        #region Fields

        /// <summary>
        /// Defines the m_Level
        /// </summary>
        private static ILevel m_Level;

        /// <summary>
        /// Defines the m_ReconnectActions
        /// </summary>
        private static List<Action> m_ReconnectActions;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Ensures that a gameobject is under the root, so that on retry it is destroyed.
        /// </summary>
        /// <param name="gameobject">The gameobject<see cref="GameObject" />.</param>
        public static void SetGameObjectUnderRoot(GameObject gameobject)
        {
            // With no root assigned, the object is left where it is and is not cleaned up on
            // retry.
            if (ParentGameObject != null)
            {
                gameobject.transform.parent = ParentGameObject.transform;
            }
        }

        /// <summary>
        /// Gets or sets the ParentGameObject
        /// </summary>
        public static GameObject ParentGameObject { get; set; }

        /// <summary>
        /// The SetupTimer
        /// </summary>
        public static void SetupTimer()
        {
        }

        /// <summary>
        /// The M_XboxTimer_Elapsed
        /// </summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="e">The  <see cref="System.EventArgs" />.</param>
        private static void M_XboxTimer_Elapsed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds an action to the reconnect actions
        /// </summary>
        /// <param name="actionToAdd">The actionToAdd<see cref="Action" />.</param>
        public static void AddReconnectAction(Action actionToAdd)
        {
            // The list is created on first add. Remove on a list that was never created does
            // nothing.
            if (m_ReconnectActions == null)
            {
                m_ReconnectActions = new List<Action>();
            }

            // Duplicates are allowed. Adding the same action twice needs two removes to clear it.
            m_ReconnectActions.Add(actionToAdd);
        }

        /// <summary>
        /// Removes an action from the reconnect actions
        /// </summary>
        /// <param name="actionToRemove">The actionToRemove<see cref="Action" />.</param>
        public static void RemoveReconnectAction(Action actionToRemove)
        {
            if (m_ReconnectActions != null)
            {
                // List.Remove drops only the first matching delegate.
                m_ReconnectActions.Remove(actionToRemove);
            }
        }

        /// <summary>
        /// The NavigateToMainMenu
        /// </summary>
        public static void NavigateToMainMenu()
        {
            // Running tweens are killed first so they don't act on objects that the reset steps
            // and the scene load tear down.
            DOTween.KillAll();
            DialogController.HideAllDialogs();

            CharacterPowerUp.Current.ResetAll();

            RoadManager.Character.ClearCurrentRoadSegment();
            RoadManager.ResetCurrentChallenge();

            RoadManager.TimeTrialManager.CancelTimeTrial();

            TrainStationManager.Current.CleanUp();

            PointOfInterestManager.Current.ForceLeaveCurrent();
            LeaderboardManager.Current.Reset();
            MenuControllerScript.ClearNotificationMessages();
            InformationMessageManager.ClearAllMessages();
            // The scene load comes last so every reset above runs against the current scene's
            // objects.
            LoadingScreen.LoadMainGame();
        }

        /// <summary>
        /// Gets or sets the UsersChosenLevelToLoad
        /// </summary>
        public static ILevel UsersChosenLevelToLoad { get; set; }

        /// <summary>
        /// The SetLevel
        /// </summary>
        /// <param name="level">The level<see cref="ILevel" />.</param>
        public static void SetLevel(ILevel level)
        {
            // The level is stored before Initialize runs, so CurrentLevel already returns it
            // during initialization.
            m_Level = level;
            m_Level.Initialize();
        }

        /// <summary>
        /// Gets the CurrentLevel
        /// </summary>
        public static ILevel CurrentLevel
        {
            get { return m_Level; }
        }

        /// <summary>
        /// The SetQuality
        /// </summary>
        public static void SetQuality()
        {
            // Quality level 3 is the only level that turns on the volumetric lighting and light
            // shafts below.
            QualitySettings.SetQualityLevel(Player.Current.QualityLevel);
            // The frame rate is capped at 30 on every call, whatever quality level is chosen.
            Application.targetFrameRate = 30;
            // The scene may have no EnviroSky instance. In that case only the quality level and
            // frame cap apply.
            if (EnviroSky.instance != null)
            {
                EnviroSky.instance.volumeLighting = Player.Current.QualityLevel == 3;
                EnviroSky.instance.LightShafts.moonLightShafts = Player.Current.QualityLevel == 3;
                EnviroSky.instance.LightShafts.sunLightShafts = Player.Current.QualityLevel == 3;
            }
        }

        /// <summary>
        /// This is called once per frame from the scene scripts. Every early return also skips
        /// CurrentLevel.UpdateLevel for that frame.
        /// </summary>
        public static void HandleInput()
        {
            // The shown flag makes the disconnect dialog appear once per disconnect instead of on
            // every frame.
            if (InputMapper.HasGamePadJustBeenDisconnected && !InputMapper.DisconnectWarningShown)
            {
                InputMapper.DisconnectWarningShown = true;
                // Whether to resume is captured before pausing, so a game the player had already
                // paused stays paused when the dialog closes.
                var resumeOnClose = !RoadManager.IsGamePaused;

                if (!RoadManager.IsGamePaused)
                {
                    RoadManager.PauseGame();
                }

                //show dialog
                MenuItems.Dialogs.Dialog.Show("Controller disconnected", "please reconnect", "Ok", "", result =>
                {
                    if (resumeOnClose)
                    {
                        RoadManager.ResumeGame();
                    }

                    InputMapper.DisconnectWarningShown = false;

                    //goes back to mouse and keyboard
                    if (!InputMapper.IsGamePadConnected)
                    {
                        InputMapper.SetControllerAsDisconnected();
                        InputMapper.IsPlayingWithController = false;
                    }
                });
                // Nothing else is handled in a frame where the disconnect dialog opens.
                return;
            }

            // Escape, B and Back all act as "back". The checks below are in priority order:
            // dialog, shop, start-menu messages, quit prompt, then the pause menu.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown(InputMapper.XboxController.B) || Input.GetButtonDown(InputMapper.XboxController.Back))
            {
                // An open dialog is closed first so "back" never reaches the quit or pause logic
                // underneath it.
                if (DialogController.HasActiveDialogs())
                {
                    //prevents the game from closing when we press escape on a dialog window
                    DialogController.HideCurrentDialog();
                    return;
                }

                // While the shop is open, it handles back navigation itself.
                if (ShopScript.Current != null)
                {
                    ShopScript.Current.HandleCancelNavigation();
                    return;
                }

                // Left escape menu (kinda) if at main menu and close all informationmessage first, then if its still up show quit dialog and close the application.
                if (RoadManager.IsAtStartMenu)
                {
                    if (InformationMessageManager.HasActiveOrPendingMessages)
                    {
                        InformationMessageManager.HideCurrentAndClearRest();
                        return;
                    }

                    // At the start menu, "back" with nothing else open asks before quitting. Only
                    // the Accepted result quits.
                    MenuItems.Dialogs.Dialog.Show("Exit game", "Are you sure you would like to exit?", "Yes", "No", result =>
                    {
                        if (result == MenuItems.Dialogs.DialogResult.Accepted)
                        {
                            Application.Quit();
                        }
                    });
                }
                else if (!RoadManager.IsAtCharacterSelectMenu)
                {
                    // The character select screen is left out, so "back" there does nothing at
                    // this step.
                    PauseMenuScript.Current.ToggleMenu();
                }
            }

            // This hides the current information message.
            if (Input.GetButtonDown(InputMapper.XboxController.Y))
                if (InformationMessageManager.CanHideCurrentMessage)
                    InformationMessageManager.HideCurrentMessage();

            // HorizontalDebounced is used so holding the stick moves the carousel one step instead
            // of one step per frame.
            if (RoadManager.IsAtCharacterSelectMenu)
            {
                var value = InputMapper.HorizontalDebounced;

                if (value < 0)
                    CarouselSelector.UI.CarouselUIScript.Current.PreviousButtonClicked();

                if (value > 0)
                    CarouselSelector.UI.CarouselUIScript.Current.NextButtonClicked();
            }

            // On the start menu, Start accepts an open dialog first and otherwise runs the play
            // item if one exists.
            if (Input.GetButtonDown(InputMapper.XboxController.Start))
            {
                if (RoadManager.IsAtStartMenu)
                {
                    if (DialogController.HasActiveDialogs())
                    {
                        DialogController.AcceptCurrentDialog();
                        return;
                    }

                    var playGame = MenuControllerScript.PlayGameMenuItem();

                    if (playGame != null)
                    {
                        playGame.Execute();
                    }
                }
                else if (!RoadManager.IsGameComplete && !RoadManager.IsAtCharacterSelectMenu)
                {
                    PauseMenuScript.Current.ToggleMenu();
                }
            }

            // This throws if SetLevel has not been called, because CurrentLevel is then null.
            CurrentLevel.UpdateLevel();
        }

        #endregion Methods
    }
}
