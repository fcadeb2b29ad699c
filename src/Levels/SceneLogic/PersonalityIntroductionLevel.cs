/*
 * Runs the patience tutorial on a two-car introduction maze. Initialize picks the start and
 * destination at the left and right ends of the middle row and puts a car by each. It also
 * subscribes this level to every car and the character, and queues the opening messages. Notify
 * then steps through selecting a car, getting in and being kicked out. Each step runs once, locks
 * car selection, and relies on the last queued message's callback to unlock it. Reset cleans up
 * the road state and runs Initialize again, which also clears the step flags.
 */
using Assets.Camera;
using Assets.Ducks;
using Assets.MenuItems;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.RoadSegments;
using Assets.Utilities;
using System.Linq;
using UnityEngine;

namespace Assets.Levels.SceneLogic
{
    class PersonalityIntroductionLevel : ILevel, ObserverPattern.INotificationObject
    {
        private bool m_HasUserSelectedCar;
        private bool m_HasPlayerGotInCar;
        private bool m_HasPlayerBeenKickedFromCar;


        public void Initialize()
        {
            RoadManager.PlayTutorial();

            RoadManager.Initlaize(MazeType.IndroductionLargerMaze, 2, "VincentPrefab", false);
            UiFocusHelper.ClearPreviosulyHighlighedItems();

            // Start and destination are the leftmost and rightmost segments on the row at the mean
            // z; segments at z 0, 2 and 4 average to 2, so the middle row is used. The match needs
            // exact float equality, so FirstOrDefault yields null for an end where no segment lies
            // exactly at that z.
            float minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            float maxXPosition = RoadManager.RoadSegments.Max(c => c.Position.x);
            float midzPosition = RoadManager.RoadSegments.Average(c => c.Position.z);

            RoadSegment start = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == midzPosition);
            RoadSegment destination = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == midzPosition);

            RoadManager.SetStartingRoadSegment(start);
            RoadManager.SetDesitnationRoadSegment(destination);
            RoadManager.Character.SetStartingRoadSegment(start, true);


            // Every car reports back to Notify, and all personality levels are set to 1 so the
            // drivers behave alike.
            for (int i = 0; i < RoadManager.Cars.Count(); i++)
            {
                Car car = RoadManager.Cars.ElementAt(i);
                car.AddNotificationObject(this);
                car.SetPersonalityLevels(1, 1, 1, 1);

            }

            RoadManager.Character.AddNotificationObject(this);
            RoadManager.SelectedCar.IsSelected = false;
            // Patience drains at 1.45 instead of the default, and selection stays off until a
            // message callback turns it on.
            RoadManager.PatienceReductionLevel = 1.45f;
            RoadManager.IsGpsEnabled = false;
            RoadManager.CanUserSelectCar = false;

            // Needs at least two cars, otherwise ElementAt throws.
            RoadManager.SetCarOnSideOfPlayer(RoadManager.Cars.ElementAt(0), start);
            RoadManager.SetCarOnOppositeSideOfPlayer(RoadManager.Cars.ElementAt(1), destination);

            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);

            MenuControllerScript.ClearMenuItems();
            Assets.Instructions.InformationMessageManager.ClearAllMessages();
            Assets.Instructions.InformationMessageManager.AddMessage("It wont always be the case that a single car will take you to the destination", null);

            // With a gamepad the Get In Car button appears now and the message callback re-enables
            // selection. Without one the message can't be skipped, selection is enabled once the
            // messages have shown, and the button is added later in Notify.
            if (InputMapper.IsGamePadConnected)
            {
                MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                Assets.Instructions.InformationMessageManager.AddMessage("Select a car to find out more", () => RoadManager.CanUserSelectCar = true);
            }
            else
            {
                Assets.Instructions.InformationMessageManager.AddMessageUserCantOverride("Select a car to find out more");
                Assets.Instructions.InformationMessageManager.ExecuteActionWhenMessagesShown(() => RoadManager.CanUserSelectCar = true);
            }


            Assets.Instructions.InformationMessageManager.ExecuteActionWhenMessagesShown(() => RoadManager.CanUserSelectCar = true);


            // Clears the step flags so that a Reset, which reruns Initialize, replays every step.
            SetLocalVariables();
            MenuControllerScript.ShowHud = false;
            MobileCamera.Current.ClearCameraActions();
            MobileCamera.Current.FocusCarSelector();
        }


        private void SetLocalVariables()
        {
            m_HasUserSelectedCar = false;
            m_HasPlayerGotInCar = false;
            m_HasPlayerBeenKickedFromCar = false;
        }


        public void UpdateLevel()
        {
            Instructions.InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }


        public string LevelCompleteMessage => "You made it to the destination";


        /// <summary>
        /// Each branch runs only on the first notification of its action, because it sets its flag;
        /// later repeats are ignored.
        /// </summary>
        public void Notify(string action)
        {
            if (action == ObserverPattern.NotificationAction.CarSelected && !m_HasUserSelectedCar)
            {
                m_HasUserSelectedCar = true;
                // Selection is locked while the new messages play and unlocked by the last
                // message's callback. That callback also adds the Get In Car button for players
                // without a gamepad, who didn't get it in Initialize.
                RoadManager.CanUserSelectCar = false;
                Instructions.InformationMessageManager.HideCurrentMessage();
                Instructions.InformationMessageManager.AddMessage("Every driver only has a certain amount of patience", null);
                Instructions.InformationMessageManager.AddMessage("Make your character get into a car to find out more", () =>
                {
                    RoadManager.CanUserSelectCar = true;

                    if (InputMapper.IsGamePadConnected == false)
                        MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                });
            }

            if (action == ObserverPattern.NotificationAction.PlayerGotIntoCar && !m_HasPlayerGotInCar)
            {
                m_HasPlayerGotInCar = true;
                RoadManager.CanUserSelectCar = false;
                // ClearAllMessages drops anything still queued from the earlier step, where car
                // selection only hid the current message.
                Instructions.InformationMessageManager.ClearAllMessages();
                Instructions.InformationMessageManager.AddMessage("The drivers's patience level is shown above the car when your character is inside", null);
                Instructions.InformationMessageManager.AddMessage("If the bar gets to 0 then your character will be kicked out of the car", () => RoadManager.CanUserSelectCar = true);
            }

            if (action == ObserverPattern.NotificationAction.PlayerKickedOutOfCar && !m_HasPlayerBeenKickedFromCar)
            {
                m_HasPlayerBeenKickedFromCar = true;
                // Selection stays locked through all three messages until the last one's callback.
                RoadManager.CanUserSelectCar = false;
                Instructions.InformationMessageManager.ClearAllMessages();
                Instructions.InformationMessageManager.AddMessage("The driver has run out of patience with your character and kicked them out", null);
                Instructions.InformationMessageManager.AddMessage("The driver's patience will be restored over time when your character is not in it", null);
                Instructions.InformationMessageManager.AddMessage("You can wait for the same car or get in another one", () => RoadManager.CanUserSelectCar = true);
            }
        }


        public Vector3 CameraStartPosition => new(9.49f, 5.5f, 4.66f);
        public Quaternion CameraStartRotation => new(0.6f, 0.0f, 0.0f, 0.8f);


        public void LoadNextLevel()
        {
            Assets.Levels.SceneScripts.LevelManager.SetLevel(new BoostIntroductionLevel());
        }


        public void CleanUp()
        {
            RoadManager.CleanUp();
        }

        public void Reset()
        {
            // Cleaning up first lets Initialize build the maze from a fresh road state.
            CleanUp();
            Initialize();
        }
    }
}
