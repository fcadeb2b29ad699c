/*
 * Runs the first tutorial step, which teaches selecting a car and getting the character into it.
 * Initialize builds the maze, places the character and the selected car, and subscribes to every
 * car, the character and the mobile camera. It then queues welcome messages and unlocks car
 * selection once they have been shown. Notify advances through four one-shot steps: car selected,
 * car selector hidden, Get In chosen, and character in the car. Gamepad and touch differ in when
 * buttons appear and which events count. Finishing leads to PersonalityIntroductionLevel.
 */
using Assets.Camera;
using Assets.Instructions;
using Assets.Levels.SceneScripts;
using Assets.MenuItems;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.ObserverPattern;
using Assets.RoadSegments;
using Assets.Utilities;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Levels.SceneLogic
{
    class GetInCarIntroductionLevel : ILevel, INotificationObject
    {
        /// <summary>
        /// Step flags for Notify; each one makes its step fire once, and later steps test earlier
        /// flags.
        /// </summary>
        bool m_HasUserSelectedCar;
        bool m_HasUserChosenToGetInCar;
        bool m_HasUserGotInCar;
        bool m_HasUserHiddenCarSelector;

        public void Initialize()
        {
            RoadManager.PlayTutorial();
            RoadManager.Initlaize(MazeType.IndroductionMaze, 1, "VincentPrefab", false);
            UiFocusHelper.ResetPreviouslySelectedGameObject();        
          
            RoadManager.CanUserSelectCar = false;
            RoadManager.PatienceReductionLevel = 0;
            RoadManager.IsGpsEnabled = false;

            // Start and finish are the smallest-x and largest-x segments on the row at the average
            // z. With rows at z 4, 5 and 6 that row is z = 5; an exact float match is needed,
            // otherwise FirstOrDefault returns null.
            float minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            float maxXPosition = RoadManager.RoadSegments.Max(c => c.Position.x);
            float midzPosition = RoadManager.RoadSegments.Average(c => c.Position.z);

            RoadSegment startingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == midzPosition);
            RoadSegment finishingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == midzPosition);

            RoadManager.SetStartingRoadSegment(startingRoadSegment);
            RoadManager.SetDesitnationRoadSegment(finishingRoadSegment);

            RoadManager.Character.SetStartingRoadSegment(startingRoadSegment, true);          
            
            for (int index = 0; index < RoadManager.Cars.Count(); index++)
            {
                RoadManager.Cars.ElementAt(index).AddNotificationObject(this);
            }
            RoadManager.Character.AddNotificationObject(this);
            // The camera is the source of CarSelectorHidden, which the gamepad path waits for
            // before prompting Get In.
            MobileCamera.Current.AddNotificationObject(this);

            RoadManager.SelectedCar.IsSelected = false;
            RoadManager.SetCarOnSideOfPlayer(RoadManager.SelectedCar, startingRoadSegment);
            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);
            SetLocalVariables();

            MenuControllerScript.ShowHud = false;
            MenuControllerScript.ShowTimer = false;
            MenuControllerScript.ClearMenuItems();
            MobileCamera.Current.ClearCameraActions();

            InformationMessageManager.ClearAllMessages();
            InformationMessageManager.AddMessage("Welcome to hitchhiker");
            InformationMessageManager.AddMessage("You need to get your character to the destination by catching a lift from the passing cars",
                                                                                            () => { RoadManager.CanUserSelectCar = true; });

            // With a gamepad, the Get In button is added straight away. On touch it is added only
            // after a car is selected, and selection is unlocked once the queued messages are
            // shown.
            if (InputMapper.IsGamePadConnected)
            {
                MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                InformationMessageManager.AddMessage("Move the camera with LS and select a car using A", () => { RoadManager.CanUserSelectCar = true; });
            }
            else
            {
                InformationMessageManager.AddMessageUserCantOverride("Start by tapping a car to select it");
                InformationMessageManager.ExecuteActionWhenMessagesShown(() => { RoadManager.CanUserSelectCar = true; });
            }
                      
            MobileCamera.Current.FocusCarSelector();
        }

        void SetLocalVariables()
        {
            m_HasUserSelectedCar = false;
            m_HasUserChosenToGetInCar = false;
            m_HasUserGotInCar = false;
            m_HasUserHiddenCarSelector = false;
        }


        public void UpdateLevel()
        {
            InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }

        /// <summary>
        /// The ifs are independent, but every branch checks its own flag, so each message set is
        /// queued at most once until the next Initialize.
        /// </summary>
        public void Notify(string action)
        {
            if(action == NotificationAction.CarSelected && !m_HasUserSelectedCar)
            {
                m_HasUserSelectedCar = true;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessage("The blue highlight shows that this car is selected");

                // A gamepad user is told to open the menu and gets the Get In prompt only when
                // CarSelectorHidden arrives. A touch user gets the Get In button and the prompt
                // right away.
                if (InputMapper.IsGamePadConnected)
                {
                    InformationMessageManager.AddMessageUserCantOverride("Hold LB or RB to show the menu");
                }
                else
                {
                    InformationMessageManager.ExecuteActionWhenMessagesShown(() => { MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem()); });
                    InformationMessageManager.AddMessageUserCantOverride("Now the car is selected press 'Get In'");
                }
            }

            // This only counts after a car has been selected, so hiding the selector earlier does
            // not skip ahead.
            if(action == NotificationAction.CarSelectorHidden && !m_HasUserHiddenCarSelector && m_HasUserSelectedCar)
            {
                m_HasUserHiddenCarSelector = true;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessageUserCantOverride("Now the car is selected press 'Get In'");
            }

            if (action == NotificationAction.PlayerHasChosenToGetInCar && !m_HasUserChosenToGetInCar)
            {
                // With a gamepad, choosing Get In is accepted only after the selector was hidden.
                // On touch it is accepted at once, because the button only exists after selection.
                if (m_HasUserHiddenCarSelector || !InputMapper.IsGamePadConnected)
                {
                    m_HasUserChosenToGetInCar = true;
                    InformationMessageManager.HideCurrentMessage();
                    InformationMessageManager.AddMessage("Your character is now hailing the selected car and will automatically get in when it drives past",
                    () => { RoadManager.CanUserSelectCar = true; });
                }
            }

            // Completes the taught sequence; reaching the destination itself is handled outside
            // this class.
            if(action == NotificationAction.PlayerGotIntoCar && !m_HasUserGotInCar)
            {
                m_HasUserGotInCar = true;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessage("Nice Job! The green highlight shows that your character is in the car");
                InformationMessageManager.AddMessage("Now sit back and enjoy the ride");
            }
        }

        public string LevelCompleteMessage
        {
            get { return "You made it to the destination"; }
        }

        public Vector3 CameraStartPosition
        {
            get { return new Vector3(6.49875f, 3.5f, 5.2f); }
        }

        public Quaternion CameraStartRotation
        {
            get { return new Quaternion(0.6f, -0f, -0f, 0.8f); }
        }

        public void LoadNextLevel()
        {
            // Tutorial order continues with PersonalityIntroductionLevel.
            LevelManager.SetLevel(new PersonalityIntroductionLevel());
        }

        public void CleanUp()
        {
            RoadManager.CleanUp();          
        }

        /// <summary>
        /// The message queue is cleared before Initialize, which also clears it on its own.
        /// </summary>
        public void Reset()
        {
            CleanUp();
            InformationMessageManager.ClearAllMessages();
            Initialize();
        }
    }
}
