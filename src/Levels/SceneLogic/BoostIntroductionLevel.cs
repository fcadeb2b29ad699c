/*
 * Runs the tutorial step that introduces the boost power up. Initialize builds the maze, places
 * the character and the selected car at the start, subscribes this object to every car and the
 * character, and queues the opening messages. UpdateLevel then pumps the message queue and the
 * road manager each frame. Notify reacts to car selection and get-in events by queuing further
 * messages and toggling RoadManager.CanUserSelectCar. Reset restarts the level through CleanUp and
 * then Initialize.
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
    class BoostIntroductionLevel : ILevel, INotificationObject
    {
        /// <summary>
        /// One-shot guards so that repeated CarSelected or PlayerGotIntoCar events queue their
        /// messages only the first time; SetLocalVariables clears them on every Initialize.
        /// </summary>
        private bool m_HasUserSelectedCar;
        private bool m_HasPlayerGotInCar;   

        public void Initialize()
        {
            RoadManager.PlayTutorial();
            // RoadSegments, Cars, Character and SelectedCar are all read below, so this call has
            // to come first.
            RoadManager.Initlaize(MazeType.IndroductionLargerMaze, 1, null, false);
            UiFocusHelper.ClearPreviosulyHighlighedItems();
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;
            RoadManager.IsGpsEnabled = false;


            // The start has the smallest x and the finish the largest x, both on the row whose z
            // equals the average z. For equal rows at z 4, 5 and 6 the average is 5, which picks
            // the middle row. The match is an exact float comparison, so if no segment lies at
            // that average, FirstOrDefault yields null.
            float minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            float maxXPosition = RoadManager.RoadSegments.Max(c => c.Position.x);
            float midzPosition = RoadManager.RoadSegments.Average(c => c.Position.z);

            RoadSegment startingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == midzPosition);
            RoadSegment finishingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == midzPosition);

            RoadManager.SetStartingRoadSegment(startingRoadSegment);
            RoadManager.SetDesitnationRoadSegment(finishingRoadSegment);         

            RoadManager.Character.SetStartingRoadSegment(startingRoadSegment, true);

            // Registering with every car and the character is what routes CarSelected and
            // PlayerGotIntoCar into Notify.
            for (int index = 0; index < RoadManager.Cars.Count(); index++)
            {
                RoadManager.Cars.ElementAt(index).AddNotificationObject(this); 
            }
            RoadManager.Character.AddNotificationObject(this);

            RoadManager.SelectedCar.IsSelected = false;
            RoadManager.CanUserSelectCar = false;
            RoadManager.SetCarOnSideOfPlayer(RoadManager.SelectedCar, startingRoadSegment);
            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);
            // The flags are reset here so that Reset, which calls Initialize again, starts from
            // the first step.
            SetLocalVariables();

            MenuControllerScript.ShowHud = false;
            MenuControllerScript.ClearMenuItems();
            MobileCamera.Current.ClearCameraActions();

            InformationMessageManager.ClearAllMessages();
            InformationMessageManager.AddMessage("To help move things along a little quicker we can use some power ups");

            // With a gamepad, Get In and Boost are added at once and selection is unlocked by the
            // callback on the message. On touch, the unlock waits for
            // ExecuteActionWhenMessagesShown, and the buttons appear only after the first
            // selection.
            if (InputMapper.IsGamePadConnected)
            {
                MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                InformationMessageManager.AddMessage("Select a car to find out more", () => { RoadManager.CanUserSelectCar = true; });
            }
            else
            {
                InformationMessageManager.AddMessageUserCantOverride("Select a car to find out more");
                InformationMessageManager.ExecuteActionWhenMessagesShown(() => { RoadManager.CanUserSelectCar = true; });
            }

            MobileCamera.Current.FocusCarSelector();
        }

        void SetLocalVariables()
        {
            m_HasUserSelectedCar = false;
            m_HasPlayerGotInCar = false;
        }

        public void UpdateLevel()
        {
            InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }

        public void Notify(string action)
        {
            if (action == NotificationAction.CarSelected && !m_HasUserSelectedCar )
            {
                m_HasUserSelectedCar = true;
                RoadManager.CanUserSelectCar = false;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessage("The boost power up increases the speed of the selected car for a short time");
                InformationMessageManager.AddMessage("In the main game there will be a limit on the number of times you can use a power up");
                // On touch, the Get In and Boost buttons are added only after the power up
                // explanation has been shown.
                if (InputMapper.IsGamePadConnected)
                {
                    InformationMessageManager.AddMessage("but for now you can use them as many times as you like", () => { RoadManager.CanUserSelectCar = true; });
                }
                else
                {
                    InformationMessageManager.AddMessage("but for now you can use them as many times as you like");
                    InformationMessageManager.ExecuteActionWhenMessagesShown(() => { RoadManager.CanUserSelectCar = true;
                                                                                        MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                                                                                        MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                    });
                }
            }

            // Car selection stays locked until the callback on this message runs.
            if(action == NotificationAction.PlayerGotIntoCar && !m_HasPlayerGotInCar )
            {
                m_HasPlayerGotInCar = true;
                RoadManager.CanUserSelectCar = false;
                InformationMessageManager.AddMessage("Power ups can also be used on a car when your character is inside", () => { RoadManager.CanUserSelectCar = true; });
            }
        }

        public Vector3 CameraStartPosition
        {
            get { return new Vector3(9.49f, 5.5f, 4.66f); }
        }

        public Quaternion CameraStartRotation
        {
            // A unit quaternion (0.6² + 0.8² = 1) turning about 74 degrees around the x axis, the
            // same as in the other two levels.
            get { return new Quaternion(0.6f, -0f, -0f, 0.8f); }
        }

        public string LevelCompleteMessage
        {
            get { return "You made it to the destination"; }
        }

        public void LoadNextLevel()
        {
            LevelManager.SetLevel(new UTurnIntroductionLevel());
        }

        public void CleanUp()
        {
            RoadManager.CleanUp();
        }

        /// <summary>
        /// Initialize clears the message queue itself, so CleanUp followed by Initialize restarts
        /// the level.
        /// </summary>
        public void Reset()
        {
            CleanUp();
            Initialize();
        }
    }
}
