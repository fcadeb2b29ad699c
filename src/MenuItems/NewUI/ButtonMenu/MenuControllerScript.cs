/*
 * Runs the in-game button menu and HUD from static state. Other code registers menu items, HUD
 * buttons, notifier objects and event names through the static methods, and the Update of the
 * Current instance applies them every frame. Each frame it passes on waiting notifiers and flushes
 * queued events to listeners. It also shows or hides each item and its submenu, rewires controller
 * navigation, and syncs the panels, timer, challenge, time-trial, patience and weather widgets
 * with RoadManager state. DisableUi and EnableUi save and restore the show flags around a UI
 * blackout. Start must have run first, because several static methods dereference Current or the
 * HUD list without checks.
 */
namespace Assets.MenuItems.NewUI.ButtonMenu
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Camera;
    using Assets.Levels;
    using Assets.Levels.SceneScripts;
    using Assets.MenuItems.HUD;
    using Assets.MenuItems.PersonalityUI;
    using Assets.MusicAndSound;
    using Assets.ObserverPattern;
    using Assets.RoadSegments;
    using Assets.Utilities;

    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// This class is in charge of making sure the the UI is showing the correct level of data. 
    /// </summary>
    public class MenuControllerScript : NotifierBehaviour
    {
        public GameObject MenuPanel;
        public GameObject HudPanel;
        public GameObject TimerPanel;
        public GameObject CharacterPersonalityPanel;
        public GameObject CarPersonalityPanel;
        public GameObject ChallengeGameObject;

        public Slider SelectedCarPatienceSlider;

        public Text MissionLevelText;
        public Text TimerText;
        
        public Text MissionLevelTextBackup;

        public Text GamePausedText;
        public Text PlayerLoadingText;

        public Text ChallengebackupText;
        /// <summary>
        /// Added to ChallengebackupText on first use by PulseCollectableText, then replaced each
        /// time a finished pulse is restarted.
        /// </summary>
        private TextPulse m_ChallengeTextPulse;

        public List<LoadingScreenImage> LoadingImages = new List<LoadingScreenImage>();
        
        public GameObject TimeTrialGameObject;
        public Text TimeTrialBackupText;
        
        /// <summary>
        /// Fetched in Start from the matching panel; it stays null when that panel is not assigned,
        /// and Update then skips it.
        /// </summary>
        private PersonalityControlScript m_CharacterPersonalityScript;
        private PersonalityControlScript m_CarPersonalityScript;

        /// <summary>
        /// Static, so registered items are shared by every instance and outlive it; the lists are
        /// created lazily and replaced by the Clear methods.
        /// </summary>
        private static List<MenuItem> m_MenuItems;
        private static List<HudMenuItem> m_HudMenuItems;

        public Button SettingsScrollMenuToggleButton;
        public Button ProfileScrollMenuToggleButton;
        public Button XboxLiveLoginButton;

        public Animator MenuAnimator;

        public Image CurrentWeatherImage;

        /// <summary>
        /// Notifier objects waiting to be handed to AddNotificationObject; Update passes each one
        /// on every frame and does not clear this list.
        /// </summary>
        private static List<INotificationObject> m_NotificationObjects;
        /// <summary>
        /// Event names queued by button clicks; Update sends them to listeners and then empties the
        /// list.
        /// </summary>
        private static List<string> m_NotificationEventNames;

        /// <summary>
        /// Set to true by MenuItemScript.ButtonClicked whenever a button with an action is clicked;
        /// this class never resets it.
        /// </summary>
        public static bool HasButtonBeenPressed { get; set; }

        public static bool ShowHud { get; set; }

        public static bool ShowTimer { get; set; }

        public static bool ShowPauseMenu { get; set; }

        public static bool ShowMenuItems { get; set; }

        /// <summary>
        /// A one-shot request: Update calls UpdateMenuItemImages, which clears the flag again.
        /// </summary>
        public static bool RefreshMenuImages { get; set; }

        /// <summary>
        /// A one-frame request to collapse every submenu; Update resets it to false after the menu
        /// pass.
        /// </summary>
        public static bool SupressChildren { get; set; }

        /// <summary>
        /// Assigned in Start; DisableUi, EnableUi and OnGUI-independent callers reach the scene's
        /// controller through it.
        /// </summary>
        public static MenuControllerScript Current;

        /// <summary>
        /// Guards DisableUi so that a second call cannot overwrite the flags it saved; also stops
        /// Update from rewiring navigation while the UI is off.
        /// </summary>
        private static bool m_IsUiDisabled;
        /// <summary>
        /// Values of ShowHud, ShowMenuItems and ShowTimer saved by DisableUi and restored by
        /// EnableUi.
        /// </summary>
        private static bool m_PreviousShowHud;
        private static bool m_PreviousShowMenuItems;
        private static bool m_PreviousShowTimer;

        /// <summary>
        /// When it has children, Update collapses every other submenu that does not contain it, so
        /// only one submenu stays open.
        /// </summary>
        public MenuItem SelectedMenuItem;

        /// <summary>
        /// Starts this script to set up for running. 
        /// Unity method.
        /// </summary>
        private void Start()
        {
            // Gives static callers access to this instance and hands the loading images to
            // LoadingScreen, which OnGUI draws.
            Current = this;
            LoadingScreen.LoadingScreenImages = this.LoadingImages;

            // Each list is created only when still null, so items and events registered before
            // Start are kept.
            if (m_NotificationObjects == null)
            {
                m_NotificationObjects = new List<INotificationObject>();
            }

            if (m_NotificationEventNames == null)
            {
                m_NotificationEventNames = new List<string>();
            }

            if (m_MenuItems == null)
            {
                m_MenuItems = new List<MenuItem>();
            }

            if (m_HudMenuItems == null)
            {
                m_HudMenuItems = new List<HudMenuItem>();
            }

            if (this.CharacterPersonalityPanel != null)
            {
                this.m_CharacterPersonalityScript =
                    this.CharacterPersonalityPanel.GetComponent<PersonalityControlScript>();
            }

            if (this.CarPersonalityPanel != null)
            {
                this.m_CarPersonalityScript =
                    this.CarPersonalityPanel.GetComponent<PersonalityControlScript>();
            }

            // The menu panel starts visible, and navigation rewiring is enabled from the first
            // frame.
            ShowMenuItems = true;

            m_IsUiDisabled = false;
        }

        public static void ClearNotificationMessages()
        {
            // Replaces the queue, so any events not yet flushed by Update are dropped without
            // being sent.
            m_NotificationEventNames = new List<string>();
        }

        public bool HasVisibleItems
        {
            get
            {
                // False both when no list exists yet and when no registered item reports
                // ShouldShow.
                if (m_MenuItems != null)
                {
                    return m_MenuItems.Any(m => m.ShouldShow);
                }

                return false;
            }
        }

        public void AnimateMenuToShow()
        {
            if (this.MenuAnimator != null)
            {
                this.MenuAnimator.SetBool("IsShowing", false);
            }
        }

        public void AnimateMenuToHide()
        {
            if (this.MenuAnimator != null)
            {
                this.MenuAnimator.SetBool("IsShowing", true);
            }
        }

        /// <summary>
        /// Links the given buttons into a horizontal ring and ties each item's submenu to it
        /// vertically. For three items, item 0 goes left to item 2 and right to item 1, and item 2
        /// goes right to item 0. A single item is its own left and right neighbour. An empty list
        /// changes nothing.
        /// </summary>
        private void SetNavigationOnMenuItems(List<MenuItem> menuItems, bool resetHighlightedMenu)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                MenuItem currentItem = menuItems.ElementAt(i);

                // Only the first item in the list takes focus; clearing the flag stops later items
                // from taking it in turn.
                if (resetHighlightedMenu)
                {
                    UiFocusHelper.SetSelectedGameObject(currentItem.MenuButton.gameObject);
                    resetHighlightedMenu = false;
                }

                int previousIndex = i - 1;

                if (previousIndex < 0)
                {
                    previousIndex = menuItems.Count - 1;
                }

                MenuItem previousItem = menuItems.ElementAt(previousIndex);

                int nextIndex = i + 1;

                if (nextIndex > menuItems.Count - 1)
                {
                    nextIndex = 0;
                }

                MenuItem nextItem = menuItems.ElementAt(nextIndex);

                // Navigation is a struct, so this is a copy: it is edited here and only takes
                // effect when assigned back to the button at the end of the loop body.
                Navigation navigation = currentItem.MenuButton.navigation;
                navigation.mode = Navigation.Mode.Explicit;

                navigation.selectOnLeft = previousItem.MenuButton;
                navigation.selectOnRight = nextItem.MenuButton;

                if (currentItem.Children.Any())
                {
                    MenuItem[] visibleChildren = currentItem.Children.Where(m => m.ShouldShow).ToArray();

                    MenuItem childItemToNavigateUpTo;

                    // With exactly three visible children, Up goes to the middle one (index 1).
                    // Otherwise it goes to the first visible child. It stays unchanged when no
                    // child is visible.
                    if (visibleChildren.Length == 3)
                    {
                        childItemToNavigateUpTo = visibleChildren.ElementAt(1);
                    }
                    else
                    {
                        childItemToNavigateUpTo = visibleChildren.FirstOrDefault(m => m.ShouldShow);
                    }

                    if (childItemToNavigateUpTo != null)
                    {
                        navigation.selectOnUp = childItemToNavigateUpTo.MenuButton;
                    }

                    // Every child, visible or not, navigates Down back to its parent button; the
                    // same struct copy-and-assign step applies.
                    foreach (MenuItem child in currentItem.Children)
                    {
                        Navigation childNavigation = child.MenuButton.navigation;

                        childNavigation.mode = Navigation.Mode.Explicit;
                        childNavigation.selectOnDown = currentItem.MenuButton;


                        child.MenuButton.navigation = childNavigation;
                    }
                }

                currentItem.MenuButton.navigation = navigation;
            }
        }

        /// <summary>
        /// Keeps things updated to ensure the correct data is being displayed on the UI.
        /// Unity method.
        /// </summary>
        private void Update()
        {
            // Every waiting notifier is handed over again on each frame, because the waiting list
            // is not emptied here.
            if (m_NotificationObjects != null)
            {
                for (int i = 0; i < m_NotificationObjects.Count; i++)
                {
                    INotificationObject notificationObject = m_NotificationObjects[i];

                    AddNotificationObject(notificationObject);
                }
            }

            if (m_NotificationEventNames != null)
            {
                // Walks from the end, so events go out newest first. Because Remove drops the
                // first equal string, duplicates still yield one send per queued copy. For
                // example, [a, b, a] sends a, a, b and leaves the list empty.
                for (int i = m_NotificationEventNames.Count - 1; i >= 0; i--)
                {
                    string nextEvent = m_NotificationEventNames.ElementAt(i);

                    NotifyListeners(nextEvent);
                    m_NotificationEventNames.Remove(nextEvent);
                }
            }

            if (m_MenuItems != null)
            {
                for (int i = 0; i < m_MenuItems.Count; i++)
                {
                    MenuItem menuItem = m_MenuItems[i];

                    if (menuItem.MenuUiObject != null)
                    {
                        // Once the game is complete, every top-level item is hidden whatever it
                        // reports.
                        bool shouldShow = !RoadManager.IsGameComplete && menuItem.ShouldShow;

                        menuItem.MenuUiObject.SetActive(shouldShow);
                        // Reparents under the menu panel every frame; false keeps the button's
                        // local layout values rather than its world position.
                        menuItem.MenuUiObject.transform.SetParent(this.MenuPanel.transform, false);
                        UpdateMenuText(menuItem);

                        // Reapplies the item's hint and text each frame, so later changes to the
                        // item's strings appear on the button.
                        if (SupressChildren)
                        {
                            menuItem.HideChildren();
                        }

                        // Collapses this item's submenu when another item with a submenu is
                        // selected, unless the selection is one of this item's own children.
                        if (this.SelectedMenuItem != null && menuItem != this.SelectedMenuItem 
                            && this.SelectedMenuItem.HasChildren 
                            && menuItem.HasChildren && !menuItem.Children.Contains(this.SelectedMenuItem))
                        {
                            menuItem.HideChildren();
                        }

                        menuItem.SetHighlightColour();

                        for (int j = 0; j < menuItem.Children.Count; j++)
                        {
                            MenuItem childMenu = menuItem.Children[j];
                            childMenu.MenuUiObject.SetActive(childMenu.ShouldShow);
                            childMenu.SetHighlightColour();

                            // The visible children form their own left/right ring. Focus resets to
                            // the first visible child when any child reports
                            // IsHiddenAndHighlighted.
                            this.SetNavigationOnMenuItems(
                                menuItem.Children.Where(m => m.ShouldShow).ToList(),
                                menuItem.Children.Any(m => m.IsHiddenAndHighlighted));
                        }
                    }
                }

                // At the start menu, the settings toggle, all registered items (hidden ones too)
                // and the profile toggle form one horizontal row. The login button, when present,
                // is paired vertically with each item.
                if (RoadManager.IsAtStartMenu)
                {
                    List<Button> menuButtons = new List<Button>();

                    menuButtons.Add(this.SettingsScrollMenuToggleButton);
                    menuButtons.AddRange(m_MenuItems.Select(m => m.MenuButton));
                    menuButtons.Add(this.ProfileScrollMenuToggleButton);

                    UiFocusHelper.SetNavigationOnMenuItems(menuButtons, ButtonNavigationDirection.Horizontal);

                    if (this.XboxLiveLoginButton != null)
                    {
                        foreach (MenuItem menuItem in m_MenuItems)
                        {
                            List<Button> menuButtonsWithLogin = new List<Button>();

                            menuButtonsWithLogin.Add(menuItem.MenuButton);
                            menuButtonsWithLogin.Add(this.XboxLiveLoginButton);

                            UiFocusHelper.SetNavigationOnMenuItems(
                                menuButtonsWithLogin,
                                ButtonNavigationDirection.Vertical);
                        }
                    }
                    
                }
                else
                {
                    // While the UI is disabled, the visible items' navigation is left as it was.
                    if (!m_IsUiDisabled)
                    {
                        this.SetNavigationOnMenuItems(
                        m_MenuItems.Where(m => m.ShouldShow).ToList(),
                        m_MenuItems.Any(m => m.IsHiddenAndHighlighted));
                    }
                }

            }

            SupressChildren = false;

            this.HudPanel.SetActive(ShowHud);

            if (ShowHud)
            {
                // HUD buttons are reparented only while the HUD is shown; false keeps their local
                // layout.
                for (int i = 0; i < m_HudMenuItems.Count; i++)
                {
                    HudMenuItem menuItem = m_HudMenuItems[i];

                    if (menuItem.UiButton != null)
                    {
                        menuItem.UiButton.transform.SetParent(this.HudPanel.transform, false);
                    }
                }
            }

            this.TimerPanel.SetActive(ShowTimer);

            if (this.TimeTrialGameObject != null)
            {
                this.TimeTrialGameObject.SetActive(RoadManager.TimeTrialManager.HasActiveTimeTrial);
            }

            if (this.ChallengeGameObject != null)
            {
                this.ChallengeGameObject.SetActive(RoadManager.ChallengeManager.HasActiveChallenge);
            }

            if (RoadManager.ChallengeManager.HasActiveChallenge)
            {
                // Shows collected out of total, where total is remaining plus collected; 3
                // collected with 5 remaining reads "3/8".
                this.ChallengebackupText.text = 
                    string.Format(
                    "{0}/{1}",
                    RoadManager.ChallengeManager.NumberOfCollectableItemsCollected,
                    RoadManager.ChallengeManager.CollectablesRemaining
                        + RoadManager.ChallengeManager.NumberOfCollectableItemsCollected);                
            }

            if (RoadManager.TimeTrialManager.HasActiveTimeTrial)
            {
                this.TimeTrialBackupText.text = RoadManager.TimeTrialManager.NumberOfCharatersDelivered.ToString();
            }

            if (m_CarPersonalityScript != null && RoadManager.SelectedCar != null)
            {
                m_CarPersonalityScript.SetPersonality(RoadManager.SelectedCar.Personality);
                m_CarPersonalityScript.SetPosition(RoadManager.SelectedCar.Position);
            }

            if (m_CharacterPersonalityScript != null)
            {
                m_CharacterPersonalityScript.SetPersonality(RoadManager.Character.Personality);
                m_CharacterPersonalityScript.SetPosition(
                    RoadManager.Character.ModelPosition);
            }

            if (this.SelectedCarPatienceSlider != null)
            {
                // Shown only when patience reduction is non-zero, the player is in a car and the
                // game is not complete.
                bool shouldShowSlider = RoadManager.PatienceReductionLevel != 0
                                            && RoadManager.Character.IsPlayerInCar
                                            && !RoadManager.IsGameComplete;

                this.SelectedCarPatienceSlider.gameObject.SetActive(shouldShowSlider);

                // Value and position follow the character's selected car only while the slider
                // component is enabled.
                if (RoadManager.Character.SelectedCar != null
                    && this.SelectedCarPatienceSlider.enabled)
                {
                    this.SelectedCarPatienceSlider.value = RoadManager.Character.SelectedCar.RemainingPatience;

                    // Places the slider just above the car; a car at (4, 0, 2) puts it at (4, 0.2,
                    // 2.1).
                    Vector3 position = RoadManager.Character.SelectedCar.Position;
                    position.y += 0.2f;
                    position.z += 0.1f;

                    this.SelectedCarPatienceSlider.transform.position = position;
                }
            }

            // Both personality panels are forced off every frame, after their scripts have
            // received personality and position above.
            this.CarPersonalityPanel.SetActive(false);
            this.CharacterPersonalityPanel.SetActive(false);

            if (this.MissionLevelTextBackup != null)
            {
                // Player.Current must exist while this object is updating.
                this.MissionLevelTextBackup.text = Player.Current.MissionLevel.ToString();
            }

            if (ShowTimer)
            {
                this.TimerText.text = RoadManager.GameTimer.TimeRemaining;
            }

            if (this.MenuPanel != null)
            {
                this.MenuPanel.SetActive(ShowMenuItems);
            }

            // Refreshes the menu icons at most once per request, because UpdateMenuItemImages
            // clears the flag.
            if (RefreshMenuImages)
            {
                this.UpdateMenuItemImages();
            }

            if (this.GamePausedText != null)
            {
                // The paused label stays hidden while the character is dying, even when the game
                // is paused.
                this.GamePausedText.gameObject.SetActive(RoadManager.IsGamePaused && !RoadManager.Character.IsDying);
            }

            if (this.CurrentWeatherImage != null)
            {
                // The weather icon is shown only during normal play: not at the start or
                // character-select menus, after completion or while dying.
                this.CurrentWeatherImage.gameObject.SetActive(
                    !RoadManager.IsAtStartMenu 
                    && !RoadManager.IsAtCharacterSelectMenu
                    && !RoadManager.IsGameComplete
                    && !RoadManager.Character.IsDying);
            }
        }

        /// <summary>
        /// Starts a new pulse only when none is running; calls made during a pulse are ignored,
        /// along with their count.
        /// </summary>
        public void PulseCollectableText(int numberOfTimes)
        {
            // Attaches the pulse component on first use so that IsPulsing can be checked.
            if (this.m_ChallengeTextPulse == null)
            {
                this.m_ChallengeTextPulse = this.ChallengebackupText.gameObject.AddComponent<TextPulse>();
            }

            if (!this.m_ChallengeTextPulse.IsPulsing)
            {
                // The finished pulse is removed, so pulses do not pile up on the text.
                Destroy(this.m_ChallengeTextPulse);
                this.m_ChallengeTextPulse = this.ChallengebackupText.gameObject.AddComponent<TextPulse>();
                this.m_ChallengeTextPulse.Pulse(numberOfTimes);
            }
        }

        private void OnGUI()
        {
            // Called for every GUI event, so the loading screen is drawn on each OnGUI pass using
            // the images set in Start.
            LoadingScreen.Show();
        }

        /// <summary>
        /// Focuses the first visible item, or nothing when none is visible; the item list must
        /// already exist.
        /// </summary>
        public static void HighlightFirstMenuItem()
        {
            MenuItem firstMenuItem = m_MenuItems.FirstOrDefault(m => m.ShouldShow);

            if (firstMenuItem != null)
            {
                UiFocusHelper.SetSelectedGameObject(firstMenuItem.MenuButton.gameObject);
            }
        }

        public static void HighlightLastMenuItem()
        {
            // Focuses the last visible item, or nothing when none is visible; the item list must
            // already exist.
            MenuItem lastMenuItem = m_MenuItems.LastOrDefault(m => m.ShouldShow);

            if (lastMenuItem != null)
            {
                UiFocusHelper.SetSelectedGameObject(lastMenuItem.MenuButton.gameObject);
            }
        }

        public static MenuItem PlayGameMenuItem()
        {
            // Matches the exact button text "Play Game" and returns null when no item has it.
            return m_MenuItems.FirstOrDefault(m => m.Text == "Play Game");
        }

        private void UpdateMenuText(MenuItem item)
        {
            item.MenuItemScript.SetHintText(item.Hint);
            item.MenuItemScript.SetButtonText(item.Text);
        }

        /// <summary>
        /// Reloads each item's icon sprite from its current IconName, then clears the refresh
        /// request.
        /// </summary>
        public void UpdateMenuItemImages()
        {
            for (int i = 0; i < m_MenuItems.Count; i++)
            {
                MenuItem menuItem = m_MenuItems[i];
                menuItem.MenuItemScript.SetButtonImage(menuItem.IconName);
            }

            RefreshMenuImages = false;
        }

        /// <summary>
        /// Creates a pooled button for the item and copies its text, click action, icon and hint
        /// onto it. If the item has a notification string, a click also queues that event. Each
        /// child gets a child button inside this button's children panel, and the submenu starts
        /// collapsed. Item order in the list decides navigation order.
        /// </summary>
        public static void AddButtonToScreen(MenuItem item)
        {
            if (m_MenuItems == null)
            {
                m_MenuItems = new List<MenuItem>();
            }

            GameObject buttonObject = ObjectPool.GetObject("MenuItemPrefab");
            MenuItemScript itemScript = buttonObject.GetComponent<MenuItemScript>();

            itemScript.SetButtonText(item.Text);
            itemScript.SetActionToExecture(item.Execute);
            itemScript.SetButtonImage(item.IconName);
            itemScript.SetHintText(item.Hint);
            itemScript.SetHintVisibility(!string.IsNullOrEmpty(item.Hint));

            if (!string.IsNullOrEmpty(item.NotificationActionString))
            {
                // The lambda reads NotificationActionString when the button is clicked, not when
                // it is registered.
                itemScript.SetNotificationAction(
                    () =>
                    {
                        AddNotiferEventName(item.NotificationActionString);
                    });
            }

            if (item.Children.Any())
            {
                for (int i = 0; i < item.Children.Count; i++)
                {
                    MenuItem child = item.Children[i];
                    itemScript.AddChildButton(child);

                    // The child's notification hook is set after AddChildButton has created the
                    // child's button object.
                    if (!string.IsNullOrEmpty(child.NotificationActionString))
                    {
                        child.MenuItemScript.SetNotificationAction(
                            () =>
                            {
                                AddNotiferEventName(child.NotificationActionString);
                            });
                    }
                }
            }

            itemScript.SetChildrenVisibility(false);
            // The item keeps its button as MenuUiObject, which Update toggles and ClearMenuItems
            // destroys.
            item.MenuUiObject = buttonObject;
            m_MenuItems.Add(item);
        }

        /// <summary>
        /// Creates a pooled HUD button wired to the item's Execute and icon. A click queues the
        /// item's notification event. Requires the HUD list, which Start creates.
        /// </summary>
        public static void AddButtonToHud(HudMenuItem item)
        {
            // When a gamepad is connected, the item is dropped: no button is made and it is not
            // registered.
            if (InputMapper.IsGamePadConnected)
            {
                return;
            }

            GameObject buttonObject = ObjectPool.GetObject("HudButtonPrefab");
            MenuItemScript itemScript = buttonObject.GetComponent<MenuItemScript>();

            itemScript.SetActionToExecture(item.Execute);
            itemScript.SetButtonImage(item.IconName);
            itemScript.SetNotificationAction(
                () =>
                    {
                        AddNotiferEventName(item.NotificationActionString);
                    });

            item.UiButton = buttonObject;
            m_HudMenuItems.Add(item);
        }

        /// <summary>
        /// Destroys each item's button object and starts a fresh list; a null list is left null.
        /// </summary>
        public static void ClearMenuItems()
        {
            if (m_MenuItems != null)
            {
                for (int i = 0; i < m_MenuItems.Count; i++)
                {
                    Destroy(m_MenuItems[i].MenuUiObject);
                }

                m_MenuItems = new List<MenuItem>();
            }
        }

        /// <summary>
        /// Destroys each HUD button object and starts a fresh list; a null list is left null.
        /// </summary>
        public static void ClearHudMenuItems()
        {
            if (m_HudMenuItems != null)
            {
                for (int i = 0; i < m_HudMenuItems.Count; i++)
                {
                    Destroy(m_HudMenuItems[i].UiButton);
                }

                m_HudMenuItems = new List<HudMenuItem>();
            }
        }

        /// <summary>
        /// Saves the three show flags, hides the pause menu and car selector, then turns off the
        /// HUD, menu and timer. A second call while disabled does nothing, so EnableUi restores the
        /// state from before the first call. Requires Current.
        /// </summary>
        public static void DisableUi()
        {
            if (!m_IsUiDisabled)
            {
                m_IsUiDisabled = true;
                m_PreviousShowHud = ShowHud;
                m_PreviousShowMenuItems = ShowMenuItems;
                m_PreviousShowTimer = ShowTimer;
                PauseMenuScript.Current.PauseMenuGameObject.SetActive(false);
                MobileCamera.Current.SetCarSelectorAsInActive();

                ShowHud = false;
                ShowMenuItems = false;
                ShowTimer = false;

                if (Current.CurrentWeatherImage != null)
                {
                    Current.CurrentWeatherImage.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Restores the saved flags and re-enables the pause menu and car selector whether or not
        /// DisableUi ran. Without a prior DisableUi, the saved flags are their default false.
        /// </summary>
        public static void EnableUi()
        {
            m_IsUiDisabled = false;
            ShowHud = m_PreviousShowHud;
            ShowMenuItems = m_PreviousShowMenuItems;
            ShowTimer = m_PreviousShowTimer;
            PauseMenuScript.Current.PauseMenuGameObject.SetActive(true);

            if (Current.CurrentWeatherImage != null)
            {
                Current.CurrentWeatherImage.gameObject.SetActive(true);
            }

            MobileCamera.Current.SetCarSelectorAsActive();
        }

        /// <summary>
        /// Rebuilds the HUD with its three camera buttons; clearing first prevents duplicate
        /// buttons on repeated calls.
        /// </summary>
        public static void AddHudMenuItems()
        {
            ClearHudMenuItems();
            AddButtonToHud(new GoToCharacterHudItem());
            AddButtonToHud(new GoToDestinationHudItem());
            AddButtonToHud(new GoToSelectedCarHudItem());
        }

        /// <summary>
        /// Rebuilds the full action menu from scratch. The order of these calls sets the item
        /// order, and the left/right navigation ring follows it.
        /// </summary>
        public static void AddGameMenus()
        {
            ClearMenuItems();
            AddButtonToScreen(new WalkInParkMenuItem());
            AddButtonToScreen(new EnterPointOfinterestMenuItem());
            AddButtonToScreen(new LeavePointOfInterestMenuItem());
            AddButtonToScreen(new EnterStationMenuItem());
            AddButtonToScreen(new LeaveStationMenuItem());
            AddButtonToScreen(new EnterHelipadMenuItem());
            AddButtonToScreen(new LeaveHelipadMenuItem());
            AddButtonToScreen(new GetInHelicopterMenuItem());
            AddButtonToScreen(new ChangeSignalMenuItem());
            AddButtonToScreen(new GetInTrainMenuItem());
            AddButtonToScreen(new GetOutOfTrainMenuItem());
            AddButtonToScreen(new SwitchPlatformMenuItem());
            AddButtonToScreen(new GetInCarMenuItem());
            AddButtonToScreen(new GetOutOfCarMenuItem());
            AddButtonToScreen(new BoostMenuItem());
            AddButtonToScreen(new TurnAroundMenuItem());
            AddButtonToScreen(new CrossRoadMenuItem());
            AddButtonToScreen(new TurnMenuItem());
            AddButtonToScreen(new OvertakeMenuItem());
            AddButtonToScreen(new StopOvertakingMenuItem());

            // Groups the three camera jumps as children of one menu button; they become its
            // submenu in AddButtonToScreen.
            NavigationMenuitem navigationMenu = new NavigationMenuitem();

            navigationMenu.AddChild(new GoToCharacterMenuItem(), false);
            navigationMenu.AddChild(new GoToDestinationMenuItem(), false);
            navigationMenu.AddChild(new GoToSelectedCarMenuItem(), false);

            AddButtonToScreen(navigationMenu);
        }

        /// <summary>
        /// Queues a notifier, creating the list if needed; Update hands it to AddNotificationObject
        /// on each following frame.
        /// </summary>
        public static void AddNotificationObjectToWaitingList(INotificationObject notifier)
        {
            if (m_NotificationObjects == null)
            {
                m_NotificationObjects = new List<INotificationObject>();
            }

            m_NotificationObjects.Add(notifier);
        }

        /// <summary>
        /// The event is sent to listeners on the next Update; the queue must already exist, which
        /// Start ensures.
        /// </summary>
        public static void AddNotiferEventName(string eventName)
        {
            m_NotificationEventNames.Add(eventName);
        }

        public void SetWeatherImage(Sprite weatherImage)
        {
            // A null sprite or a missing image leaves the current weather image unchanged.
            if (this.CurrentWeatherImage != null && weatherImage != null)
            {
                this.CurrentWeatherImage.sprite = weatherImage;
            }
        }
    }
}
