/*
 * Tutorial level that teaches the player what to do when a car is on the opposite side of the
 * road. Initialize builds an introduction maze and picks start and destination segments at the
 * smallest and largest x on the middle row. It subscribes itself to notifications from the
 * character and every car, puts the selected car on the far side and queues instructions. Notify
 * then moves through the steps, each run once behind a flag: car selected; car turned around or
 * road crossed; chose to get in; got in. UpdateLevel drives the messages and the road every frame,
 * and Reset runs CleanUp and then Initialize.
 */
using Assets.Instructions;
using Assets.MenuItems;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.ObserverPattern;
using Assets.Camera;
using Assets.Levels.SceneScripts;
using Assets.RoadSegments;
using Assets.Utilities;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Levels.SceneLogic
{
    class UTurnIntroductionLevel : ILevel, INotificationObject
    {
        private bool m_HasUserSelectedCar;
        private bool m_HasCarTurnedAround;
        private bool m_HasUserChosenToGetInCar;
        private bool m_HasUserGotInCar;

        public void Initialize()
        {
            RoadManager.PlayTutorial();
            RoadManager.Initlaize(MazeType.IndroductionLargerMaze, 1, null, false);

            UiFocusHelper.ClearPreviosulyHighlighedItems();

            // The start and destination sit at the two x extremes of the maze.
            var minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            var maxXPosition = RoadManager.RoadSegments.Max(m=> m.Position.x);

            // The middle row is taken as the mean z of all segments.
            var midzPosition = RoadManager.RoadSegments.Average(m=> m.Position.z);

            // Matches only a segment whose z equals the mean exactly. Rows at z 0, 2 and 4 give 2,
            // which matches the middle row; rows at 0 and 2 give 1, which matches none and yields
            // null.
            var minXSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == midzPosition);
            var maxXSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == midzPosition);
            
            RoadManager.SetStartingRoadSegment(minXSegment);
            RoadManager.SetDesitnationRoadSegment(maxXSegment);
            
            RoadManager.Character.SetStartingRoadSegment(minXSegment, true);
            // Notify receives the character's events, such as crossing the road or getting into a
            // car.
            RoadManager.Character.AddNotificationObject(this);

            for (var i = 0; i < RoadManager.Cars.Count(); i++)
            {
                var car = RoadManager.Cars.ElementAt(i);

                // Every car reports selection and U-turn events to Notify.
                car.AddNotificationObject(this);
            }

            RoadManager.SelectedCar.IsSelected = false;
            // Car selection stays off until the intro messages have been shown.
            RoadManager.CanUserSelectCar = false;
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;

            RoadManager.IsGpsEnabled = false;

            // Places the car across the road from the start, which is the situation the lesson
            // teaches.
            RoadManager.SetCarOnOppositeSideOfPlayer(RoadManager.SelectedCar,minXSegment);

            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);

            // Clears the step flags so that a Reset replays every step.
            SetLocalVariables();
            MenuControllerScript.ShowHud = false;

            MenuControllerScript.ClearMenuItems();
            MobileCamera.Current.ClearCameraActions();

            InformationMessageManager.ClearAllMessages();

            InformationMessageManager.AddMessage("You will find that cars are not always on your side of the road", null);
            InformationMessageManager.AddMessage("If a car is on the opposite side of the road you will not be able to get in when it drives past", null);
           
            // With a gamepad the action buttons appear now; without one they appear only after a
            // car is selected in Notify.
            if (InputMapper.IsGamePadConnected)
            {
                MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                MenuControllerScript.AddButtonToScreen(new TurnAroundMenuItem());
                MenuControllerScript.AddButtonToScreen(new CrossRoadMenuItem());

                InformationMessageManager.AddMessage("Select a car to find out more", new Action(()=> { RoadManager.CanUserSelectCar = true; }));     
            }
            else
            {
                InformationMessageManager.AddMessageUserCantOverride("Select a car to find out more");                
            }

            // In both branches, selection opens once the queued messages have been shown.
            InformationMessageManager.ExecuteActionWhenMessagesShown(new Action(()=> { RoadManager.CanUserSelectCar = true; }));

            MobileCamera.Current.FocusCarSelector();
        }

        /// <summary>
        /// Resets the step flags so Reset replays the tutorial from the start.
        /// </summary>
        private void SetLocalVariables()
        {
            m_HasUserSelectedCar = false;
            m_HasCarTurnedAround = false;
            m_HasUserChosenToGetInCar = false;
            m_HasUserGotInCar = false;
        }

        public void UpdateLevel()
        {
            InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }

        public void Notify(string action)
        {
             // Choosing to get in counts only after the car has turned around or the road has been
             // crossed.
             if(action == NotificationAction.PlayerHasChosenToGetInCar && !m_HasUserChosenToGetInCar && m_HasCarTurnedAround)
            {
                InformationMessageManager.HideCurrentMessage();
                m_HasUserChosenToGetInCar = true;
            }

            if (action == NotificationAction.CarSelected && !m_HasUserSelectedCar)
            {
                m_HasUserSelectedCar = true;
                InformationMessageManager.HideCurrentMessage();

                // With a gamepad the buttons already exist, so only the hint is queued.
                if (InputMapper.IsGamePadConnected)
                {
                    InformationMessageManager.AddMessage("You can either chose to make the car do a 'U Turn' or you can make your character cross the road", null);
                }
                else
                {
                    MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                    MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                    MenuControllerScript.AddButtonToScreen(new TurnAroundMenuItem());
                    MenuControllerScript.AddButtonToScreen(new CrossRoadMenuItem());

                    InformationMessageManager.AddMessage("You can either chose to make the car do a 'U Turn'", null);
                    InformationMessageManager.AddMessageUserCantOverride("or you can make your character cross the road");
                }
            }

            // && binds tighter than ||, so either a U-turn or a road crossing triggers this, and
            // only while the flag is still false.
            if (action == NotificationAction.CarTurnAround && !m_HasCarTurnedAround || action == NotificationAction.PlayerHasCrossedRoad && !m_HasCarTurnedAround)
            {
                m_HasCarTurnedAround = true;
                // Drops any remaining hints from the previous step before the 'Get In' hint.
                InformationMessageManager.HideCurrentAndClearRest();

                if (InputMapper.IsGamePadConnected)
                {
                    InformationMessageManager.AddMessage("Now your character and the car are on the same side of the road you can 'Get In'", null);
                }
                else
                {
                    InformationMessageManager.AddMessageUserCantOverride("Now your character and the car are on the same side of the road you can 'Get In'");
                }
            }
             // Hides the last hint once the player is in the car.
             if(action == NotificationAction.PlayerGotIntoCar && !m_HasUserGotInCar)
            {
                m_HasUserGotInCar = true;
                InformationMessageManager.HideCurrentMessage();
            }
        }

        public void LoadNextLevel()
        {
            LevelManager.SetLevel(new RoadIntersectionIntroductionLevel());
        }

        public string LevelCompleteMessage
        {
            get{ return "You made it to the destination"; }
        }

        public UnityEngine.Vector3 CameraStartPosition
        {
            // Fixed camera spot used by Initialize when the level starts.
            get { return new UnityEngine.Vector3(9.49f, 5.5f, 4.66f); }
        }

        public UnityEngine.Quaternion CameraStartRotation
        {
            // A unit quaternion (0.36 + 0.64 = 1) that rotates about 74 degrees about the x axis,
            // since 2·acos(0.8) ≈ 73.7°.
            get { return new UnityEngine.Quaternion(0.6f,0,0,0.8f); }
        }

        public void CleanUp()
        {
            RoadManager.CleanUp();
        }

        public void Reset()
        {
            // Cleanup comes first, so Initialize starts from an empty road.
            CleanUp();
            Initialize();
        }
    }
}
