/*
 * Runs the last tutorial step, which teaches the navigation menu on a larger maze with crossroads
 * and GPS enabled. Initialize places the character near one corner and the destination near the
 * opposite one. It registers with the cars, character, camera and menu controller. Once the intro
 * messages are shown, it adds the full button set with a navigation item holding only Go To
 * Character. Notify then unlocks the tutorial one step at a time: navigate to the character, get
 * in a car, navigate to the destination, navigate back to the car. Each step adds the next
 * navigation child. LoadNextLevel unlocks an achievement and leaves for the main game.
 */
using Assets.Achievements.Implementations;
using Assets.Camera;
using Assets.Instructions;
using Assets.Levels.SceneScripts;
using Assets.MenuItems;
using Assets.MenuItems.Dialogs;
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
    class HudIntroductionLevel : ILevel, INotificationObject
    {
        /// <summary>
        /// Step flags for Notify; later steps require earlier flags, so the navigation children are
        /// added in a fixed order.
        /// </summary>
        bool m_UserHasGotInCar;
        bool m_HasUserNavigatedToPlayer;
        bool m_HasUserNavigatedToDestination;
        bool m_HasUserNavigatedToCar;

        /// <summary>
        /// One instance is created per Initialize; Notify adds the destination and selected-car
        /// children to it as the steps are passed.
        /// </summary>
        NavigationMenuitem m_NavigationMenuitem;

        public void Initialize()
        {
            RoadManager.PlayTutorial();
            RoadManager.Initlaize(MazeType.IndroductionMazeWithCrossRoads, 12, null, false);
            UiFocusHelper.ClearPreviosulyHighlighedItems();
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;
            RoadManager.IsGpsEnabled = true;
          
            // The start is at the smallest x, one z unit above the smallest z; the finish is at
            // the largest x, one below the largest z. With z from 0 to 10 that gives a start at z
            // = 1 and a finish at z = 9. Exact float equality is required, otherwise
            // FirstOrDefault yields null.
            float minXPosition = RoadManager.RoadSegments.Min(c => c.Position.x);
            float maxXPosition = RoadManager.RoadSegments.Max(c => c.Position.x);
            float minZPosition = RoadManager.RoadSegments.Min(c => c.Position.z);
            float maxZPosition = RoadManager.RoadSegments.Max(c => c.Position.z);

            RoadSegment startingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == minXPosition && c.Position.z == minZPosition + 1);
            RoadSegment finishingRoadSegment = RoadManager.RoadSegments.FirstOrDefault(c => c.Position.x == maxXPosition && c.Position.z == maxZPosition - 1);

            RoadManager.SetStartingRoadSegment(startingRoadSegment);
            RoadManager.SetDesitnationRoadSegment(finishingRoadSegment);

            RoadManager.Character.SetStartingRoadSegment(startingRoadSegment, true);

            for (int index = 0; index < RoadManager.Cars.Count(); index++)
            {
                RoadManager.Cars.ElementAt(index).AddNotificationObject(this);
            }
            RoadManager.Character.AddNotificationObject(this);

            RoadManager.CanUserSelectCar = false;
            // The selected car goes on the far side of the character and the second car on the
            // near side, so Cars needs at least two entries.
            RoadManager.SetCarOnOppositeSideOfPlayer(RoadManager.SelectedCar, startingRoadSegment);
            RoadManager.SetCarOnSideOfPlayer(RoadManager.Cars.ElementAt(1), startingRoadSegment);
            CameraTransitionManager.SetCameraPosition(CameraStartPosition, CameraStartRotation);
            SetLocalVariables();

            MenuControllerScript.ShowHud = false;
            MenuControllerScript.ShowTimer = false;
            MenuControllerScript.ClearHudMenuItems();
            MenuControllerScript.ClearMenuItems();
            MenuControllerScript.AddNotificationObjectToWaitingList(this);
            MobileCamera.Current.AddNotificationObject(this);
            MobileCamera.Current.ClearCameraActions();

            m_NavigationMenuitem = new NavigationMenuitem();

            InformationMessageManager.ClearAllMessages();
            InformationMessageManager.AddMessage("On larger levels it can be easy to get lost");
            InformationMessageManager.AddMessage("To help with this you can quickly navigate to points of interest");                    
            // The buttons are added only after both intro messages have been shown. The navigation
            // item is added last, so HighlightLastMenuItem puts focus on it.
            InformationMessageManager.ExecuteActionWhenMessagesShown(()=> {MenuControllerScript.AddButtonToScreen(new GetInCarMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(new GetOutOfCarMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(new BoostMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(new TurnAroundMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(new CrossRoadMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(new TurnMenuItem());
                                                                            MenuControllerScript.AddButtonToScreen(m_NavigationMenuitem);
                                                                            // At this point Go To Character is the only
                                                                            // navigation target; the other two are added by
                                                                            // Notify.
                                                                            m_NavigationMenuitem.AddChild(new GoToCharacterMenuItem(), true);

                InformationMessageManager.AddMessageUserCantOverride("Select navigate and navigate to the character");
                MobileCamera.Current.HideCarSelector();

                MenuControllerScript.HighlightLastMenuItem();
            });                      
        }

        void SetLocalVariables()
        {
            m_UserHasGotInCar = false;
            m_HasUserNavigatedToPlayer = false;
            m_HasUserNavigatedToDestination = false;
            m_HasUserNavigatedToCar = false;
        }


        public string LevelCompleteMessage
        {
            get { return "Well done, you passed all of the training missions.\nThere are some different modes of transport in the main city for you to explore on your own"; }
        }

        public void UpdateLevel()
        {
            InformationMessageManager.Update();
            RoadManager.UpdateManager();
        }

        /// <summary>
        /// The first three branches form an else-if chain. The gamepad-only check inside the final
        /// else therefore runs only when none of them matched. The touch check after the chain runs
        /// for every action, and the shared m_HasUserNavigatedToCar flag stops both from firing.
        /// </summary>
        public void Notify(string action)
        {
            if(action == NotificationAction.NavigateToPlayerButtonPressed && !m_HasUserNavigatedToPlayer)
            {
                m_HasUserNavigatedToPlayer = true;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessage("Now select a car and have your character get in it");

                // Car selection stays locked from Initialize until the character has been
                // navigated to.
                RoadManager.CanUserSelectCar = true;
            }

            else if(action == NotificationAction.NavigateToDestinationButtonPressed && !m_HasUserNavigatedToDestination && 
                                                                                        m_HasUserNavigatedToPlayer && m_UserHasGotInCar)
            {
                // Requires both navigating to the character and getting into a car, so this event
                // is ignored if it arrives early.
                m_HasUserNavigatedToDestination = true;                
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessageUserCantOverride("Now you know where the destination is use the navigation menu to go back to the selected car");

                GoToSelectedCarMenuItem goToSelectedCarMenuItem = new GoToSelectedCarMenuItem();
                m_NavigationMenuitem.AddChild(goToSelectedCarMenuItem, true);
            }          
            else if (action == NotificationAction.PlayerGotIntoCar && !m_UserHasGotInCar)
            {
                // Selection is locked again on this step. With a gamepad it is unlocked after the
                // message has been shown; on touch it stays locked until the user navigates back
                // to the car.
                m_UserHasGotInCar = true;
                RoadManager.CanUserSelectCar = false;
                InformationMessageManager.HideCurrentMessage();

                if (InputMapper.IsGamePadConnected)
                {
                    InformationMessageManager.AddMessage("Now use the navigation menu to find out where the destination is");
                    InformationMessageManager.ExecuteActionWhenMessagesShown(()=> { RoadManager.CanUserSelectCar = true; });
                }
                else
                {
                    InformationMessageManager.AddMessageUserCantOverride("Now use the navigation menu to find out where the destination is");
                }


                GoToDestinationMenuItem goToDestinationMenuItem = new GoToDestinationMenuItem();
                m_NavigationMenuitem.AddChild(goToDestinationMenuItem, true);
            }
            else
            {
                // With a gamepad, navigating to either the selected car or the character finishes
                // the last step. The touch check below accepts only the selected car.
                if(InputMapper.IsGamePadConnected)
                {
                    if((action == NotificationAction.NavigateToSelectedCarButtonPressed || action == NotificationAction.NavigateToPlayerButtonPressed) && 
                                                                                            !m_HasUserNavigatedToCar && m_HasUserNavigatedToDestination)
                    {
                        m_HasUserNavigatedToCar = true;
                        RoadManager.CanUserSelectCar = true;
                        InformationMessageManager.HideCurrentMessage();
                        InformationMessageManager.AddMessage("Great job, now use everything you have learnt so far to get to the destination");
                    }
                }                        
            }

            if (!InputMapper.IsGamePadConnected && action == NotificationAction.NavigateToSelectedCarButtonPressed
                                                                       && !m_HasUserNavigatedToCar && m_HasUserNavigatedToDestination)
            {
                m_HasUserNavigatedToCar = true;
                RoadManager.CanUserSelectCar = true;
                InformationMessageManager.HideCurrentMessage();
                InformationMessageManager.AddMessage("Great job, now use everything you have learnt so far to get to the destination");
            }
        }

        public void LoadNextLevel()
        {
            // The achievement is unlocked and game state is reset before the main game loads,
            // instead of chaining to another tutorial level.
            TrainingWheelsAchievement trainingWheelsAchievement = new TrainingWheelsAchievement();
            trainingWheelsAchievement.Unlock();
            RoadManager.Character.ClearCurrentRoadSegment();
            RoadManager.IsGameComplete = false;
            DialogController.DestroyAllDialogs();
            LoadingScreen.LoadMainGame();
        }

        public void CleanUp()
        {
            RoadManager.CleanUp();
        }

        public Vector3 CameraStartPosition
        {
            get { return new Vector3(12.5f, 4.5f, 6.4f); }
        }

        public Quaternion CameraStartRotation
        {
            get { return new Quaternion(0.6f, -0f, -0f, 0.8f); }
        }

        public void Reset()
        {
            CleanUp();
            Initialize();
        }
    }
}
