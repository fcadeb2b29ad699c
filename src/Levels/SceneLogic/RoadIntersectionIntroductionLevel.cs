/*
 * Runs the intersection tutorial on a three-car maze with turns. Initialize places the start and
 * destination at the ends of the middle row, subscribes this level to every car and the character,
 * and queues four explanatory messages. With a gamepad it also adds the six driving buttons at
 * once. Notify then leads the player through selecting a car, opening the direction buttons,
 * choosing a direction, seeing the car follow it and getting in, each step guarded by a one-shot
 * flag. Several steps also require that no messages are pending, so a notification arriving
 * mid-sequence leaves the step open for a later one.
 */
using Assets.Camera;
using Assets.MenuItems;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.RoadSegments;
using Assets.Utilities;
using System.Linq;
using UnityEngine;

namespace Assets.Levels.SceneLogic
{
    public class RoadIntersectionIntroductionLevel : ILevel, ObserverPattern.INotificationObject
    {
        private bool m_HasUserSelectedCar;
        private bool m_HasUserSelectedDirection;
        private bool m_CarHasTakenSelectedDirection;
        private bool m_HasUserPressedDirectionButton;
        private bool m_HasUserGotInCar;


        public void Initialize()
        {
            RoadManager.PlayTutorial();

            RoadManager.Initlaize(MazeType.IndroductionMazeWithTurns, 3, null, false);
            UiFocusHelper.ClearPreviosulyHighlighedItems();

            // Start and destination are the leftmost and rightmost segments whose z equals the
            // mean z; with rows at z 0, 2 and 4 that is z 2. Exact float equality is used, so
            // FirstOrDefault returns null for an end if no segment sits exactly there.
            float minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            float maxXPosition = RoadManager.RoadSegments.Max(c => c.Position.x);
            float midzPosition = RoadManager.RoadSegments.Average(c => c.Position.z);

            RoadSegment start = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == midzPosition);
            RoadSegment destination = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == midzPosition);

            RoadManager.SetStartingRoadSegment(start);
            RoadManager.SetDesitnationRoadSegment(destination);
            RoadManager.Character.SetStartingRoadSegment(start, true);

            // Subscribes every car and the character so their events reach Notify.
            for (int i = 0; i < RoadManager.Cars.Count(); i++)
            {
                Car car = RoadManager.Cars.ElementAt(i);
                car.AddNotificationObject(this);
            }
            RoadManager.Character.AddNotificationObject(this);


            // The selected car starts deselected and car selection stays off until a message
            // callback re-enables it.
            RoadManager.SelectedCar.IsSelected = false;
            RoadManager.CanUserSelectCar = false;
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;
            RoadManager.IsGpsEnabled = true;
            // The current selected car goes opposite the player and the second car beside them,
            // both relative to start; ElementAt(1) throws if fewer than two cars exist.
            RoadManager.SetCarOnOppositeSideOfPlayer(RoadManager.SelectedCar, start);
            RoadManager.SetCarOnSideOfPlayer(RoadManager.Cars.ElementAt(1), start);

            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);

            // Clearing first keeps messages from a previous run out of the queue on Reset.
            Assets.Instructions.InformationMessageManager.ClearAllMessages();
            Assets.Instructions.InformationMessageManager.AddMessage("This level has a few more routes for the cars to take", null);
            Assets.Instructions.InformationMessageManager.AddMessage("When a car reaches an intersection it will randomly select a direction to follow", null);
            Assets.Instructions.InformationMessageManager.AddMessage("If the car does not have the right of way it will wait for the other cars to pass", null);
            Assets.Instructions.InformationMessageManager.AddMessage("To make life easier you can also choose the direction the car should follow", null);


            SetLocalVariables();
            MenuControllerScript.ShowHud = false;
            // Removes buttons from a previous run before the gamepad branch adds them again.
            MenuControllerScript.ClearMenuItems();
            MobileCamera.Current.ClearCameraActions();

            // Gamepad players get all six buttons now. Others get them the first time a car is
            // selected in Notify, and must see the selection message through because it can't be
            // overridden.
            if (InputMapper.IsGamePadConnected)
            {
                MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                MenuControllerScript.AddButtonToScreen(new GetOutOfCarMenuItem());
                MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                MenuControllerScript.AddButtonToScreen(new TurnAroundMenuItem());
                MenuControllerScript.AddButtonToScreen(new CrossRoadMenuItem());
                MenuControllerScript.AddButtonToScreen(new TurnMenuItem());

                Assets.Instructions.InformationMessageManager.AddMessage("Select a car to find out more", () => RoadManager.CanUserSelectCar = true);
            }
            else
            {
                Assets.Instructions.InformationMessageManager.AddMessageUserCantOverride("Select a car to find out more");
                Assets.Instructions.InformationMessageManager.ExecuteActionWhenMessagesShown(() => RoadManager.CanUserSelectCar = true);
            }

            MobileCamera.Current.FocusCarSelector();
        }


        /// <summary>
        /// Clears every step flag so that a Reset, which reruns Initialize, replays the whole
        /// tutorial.
        /// </summary>
        private void SetLocalVariables()
        {
            m_HasUserSelectedCar = false;
            m_HasUserSelectedDirection = false;
            m_CarHasTakenSelectedDirection = false;
            m_HasUserPressedDirectionButton = false;
            m_HasUserGotInCar = false;
        }


        public void UpdateLevel()
        {
            Instructions.InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }


        /// <summary>
        /// Steps are not forced into order by the flags; each fires the first time its action
        /// arrives and any extra conditions hold.
        /// </summary>
        public void Notify(string action)
        {
            // A car picked while the intro messages are still pending doesn't count, and the flag
            // stays false so a later selection can trigger this step.
            if (action == ObserverPattern.NotificationAction.CarSelected
                && !m_HasUserSelectedCar && !Assets.Instructions.InformationMessageManager.HasPendingMessages)
            {
                m_HasUserSelectedCar = true;
                Instructions.InformationMessageManager.HideCurrentMessage();

                if (InputMapper.IsGamePadConnected)
                    Instructions.InformationMessageManager.AddMessage("Press the direction button to see the available directions", null);
                else
                {
                    // Players without a gamepad get the six buttons here, on the first selection
                    // after the intro.
                    MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                    MenuControllerScript.AddButtonToScreen(new GetOutOfCarMenuItem());
                    MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                    MenuControllerScript.AddButtonToScreen(new TurnAroundMenuItem());
                    MenuControllerScript.AddButtonToScreen(new CrossRoadMenuItem());
                    MenuControllerScript.AddButtonToScreen(new TurnMenuItem());

                    Assets.Instructions.InformationMessageManager.AddMessageUserCantOverride("Press the direction button to see the available directions");
                }
            }

            // This step has no pending-message check, so it fires on the first toggle whenever it
            // comes.
            if (action == ObserverPattern.NotificationAction.UserHasToggledDirectionButton
                && m_HasUserPressedDirectionButton == false)
            {
                m_HasUserPressedDirectionButton = true;
                Instructions.InformationMessageManager.HideCurrentMessage();
                Instructions.InformationMessageManager.AddMessage("Directions follow your view of the world", null);
                Instructions.InformationMessageManager.AddMessage("So to make a car move up the map use the up arrow direction", null);

                // Without a gamepad the last prompt can't be overridden, so it stays until the
                // player acts.
                if (InputMapper.IsGamePadConnected)
                    Instructions.InformationMessageManager.AddMessage("Select a direction for your car to follow", null);
                else
                    Assets.Instructions.InformationMessageManager.AddMessageUserCantOverride("Select a direction for your car to follow");
            }

            // Counts only after earlier messages are gone; the green-highlight message's callback
            // sets CanUserSelectCar to true.
            if (action == ObserverPattern.NotificationAction.PlayerHasChosenCarDirection
                && !m_HasUserSelectedDirection && !Instructions.InformationMessageManager.HasPendingMessages)
            {
                m_HasUserSelectedDirection = true;
                Instructions.InformationMessageManager.HideCurrentMessage();
                Instructions.InformationMessageManager.AddMessage("Once a direction is set it will be highlighted in green", () => RoadManager.CanUserSelectCar = true);
            }

            // If the car takes the chosen direction while text is still queued, this step stays
            // open for the next time it happens.
            if (action == ObserverPattern.NotificationAction.CarHasGoneInPlayersChosenDirection
                && !m_CarHasTakenSelectedDirection && !Instructions.InformationMessageManager.HasPendingMessages)
            {
                m_CarHasTakenSelectedDirection = true;
                Instructions.InformationMessageManager.HideCurrentMessage();
                Instructions.InformationMessageManager.AddMessage("Nice job, the car followed the direction you selected", null);
                Instructions.InformationMessageManager.AddMessage("Now get the player to the destination", null);
            }

            // Getting in doesn't wait for pending messages; whatever is showing is hidden before
            // the GPS note is added.
            if (action == ObserverPattern.NotificationAction.PlayerGotIntoCar && m_HasUserGotInCar == false)
            {
                m_HasUserGotInCar = true;
                Instructions.InformationMessageManager.HideCurrentMessage();
                Instructions.InformationMessageManager.AddMessage("The Gps highlights the route to the destination", null);
            }
        }


        public string LevelCompleteMessage => "You made it to the destination";

        public void LoadNextLevel()
        {
            // Dialogs are hidden before the switch so none carry over into the HUD introduction.
            Assets.MenuItems.Dialogs.DialogController.HideAllDialogs();
            Assets.Levels.SceneScripts.LevelManager.SetLevel(new HudIntroductionLevel());
        }

        public void CleanUp()
        {
            RoadManager.CleanUp();
        }

        public Vector3 CameraStartPosition => new(10.476f, 4.0f, 5.2f);
        public Quaternion CameraStartRotation => new(0.6f, 0.0f, 0.0f, 0.8f);

        public void Reset()
        {
            // Cleaning up first lets Initialize rebuild the maze and replay the tutorial from its
            // first step.
            CleanUp();
            Initialize();
        }
    }
}
