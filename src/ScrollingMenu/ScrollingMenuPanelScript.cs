/*
 * Drives the slide-out start-menu panel and the dialogs it opens: credits, tutorial, leaderboard,
 * settings, sign-up, store and achievements. Most Show methods follow one pattern: if their own
 * dialog is already held, the press only closes everything; otherwise all open dialogs are hidden
 * first, and the new one is stored with a callback that clears its field when it closes.
 * ClearVisibleDialogs hides dialogs and keeps the last one it hid, and DestroyVisibleDialogs
 * destroys that one and any still held. Update shows the panel's contents only at the start menu,
 * and the static Current is set in Start.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Achievements.Classes;
using Assets.Achievements.Implementations;
using Assets.Levels;
using Assets.MenuItems.Dialogs;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Store;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.ScrollingMenu
{
    public class ScrollingMenuPanelScript : MonoBehaviour
    {
        public GameObject XboxLiveUserButton;
        public GameObject TitleTextGameObject;
        public GameObject ProfileMenu;
        public GameObject SignupButton;
        public Animator PanelAnimator;
        public Animator IconAnimator;
        /// <summary>
        /// Whether the panel is slid open; only ToggleMenu flips it, and SetMenuNavigation and the
        /// animators read it.
        /// </summary>
        private bool m_IsShowing;
        public Button ToggleButton;
        public Button FirstNavigationButton;
        public Button LastNavigationButton;
        private Dialog m_SettingsDialog;
        private Dialog m_TutorialDialog;
        private Dialog m_CreditsDialog;
        private Dialog m_LeaderboardDialog;
        private Dialog m_SignUpDialog;
        /// <summary>
        /// Set in Start to the most recently started instance and null before that.
        /// </summary>
        public static ScrollingMenuPanelScript Current;
        /// <summary>
        /// A dialog that ClearVisibleDialogs hid rather than destroyed, kept so
        /// DestroyVisibleDialogs can still destroy it; only the most recent one is held.
        /// </summary>
        private Dialog m_DialogtranslatingOff;

        // Use this for initialization
        void Start()
        {
            m_IsShowing = false;
            Current = this;
        }

        // Update is called once per frame
        void Update()
        {
            // The panel's other components and its contents are hidden whenever the game is not at
            // the start menu; the panel object itself stays active so this check runs on and shows
            // them again. The title and sign-up button are toggled alongside them.
            foreach (Behaviour behaviour in GetComponents<Behaviour>())
            {
                // Skipping this component keeps Update itself running; disabling it would stop the
                // panel from ever coming back.
                if (behaviour != this)
                    behaviour.enabled = RoadManager.IsAtStartMenu;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(RoadManager.IsAtStartMenu);
            }
            if (TitleTextGameObject != null)
            {
                TitleTextGameObject.SetActive(RoadManager.IsAtStartMenu);
            }
            if (SignupButton != null)
            {
                SignupButton.SetActive(RoadManager.IsAtStartMenu);
            }

            if (!RoadManager.IsAtStartMenu)
            {
                // hide settings if not on main menu
                if (m_SettingsDialog != null)
                {
                    // Destroying it and clearing the field means a later ShowSettings opens a
                    // fresh dialog instead of treating the press as a close.
                    m_SettingsDialog.DestroyDialog();
                    m_SettingsDialog = null;
                }
            }
        }

        /// <summary>
        /// The click sound plays on every press, but the panel only opens or closes when the client
        /// check passes; otherwise state and animators stay unchanged.
        /// </summary>
        public void ToggleMenu()
        {
            MusicManager.PlayButtonClickedSound();
            if (RoadManager.IsSteamClientRunning())
            {
                m_IsShowing = !m_IsShowing;
                // SetMenuNavigation reads m_IsShowing, so it must run after the flip above.
                SetMenuNavigation();
                // Both animators get the same flag so the panel and its icon move together.
                PanelAnimator.SetBool("IsShowing", m_IsShowing);
                IconAnimator.SetBool("IsShowing", m_IsShowing);
            }
        }

        /// <summary>
        /// When the panel is shown, pressing up from the toggle button moves focus to the first
        /// menu entry, and down to the last. When it is hidden, both up and down links are removed
        /// so focus cannot move into hidden buttons.
        /// </summary>
        private void SetMenuNavigation()
        {
            // Nothing changes if either of these is unassigned; LastNavigationButton is not
            // checked, so a null there leaves down with no target.
            if (ToggleButton != null && FirstNavigationButton != null)
            {
                if (!m_IsShowing)
                {
                    // Navigation is a struct, so it is copied, edited and assigned back for the
                    // change to apply.
                    var toggleButtonNavigation = ToggleButton.navigation;
                    toggleButtonNavigation.selectOnUp = null;
                    toggleButtonNavigation.selectOnDown = null;
                    ToggleButton.navigation = toggleButtonNavigation;
                }
                else
                {
                    // Opening links up to the first menu entry and down to the last.
                    var toggleButtonNavigation = ToggleButton.navigation;
                    toggleButtonNavigation.selectOnUp = FirstNavigationButton;
                    toggleButtonNavigation.selectOnDown = LastNavigationButton;
                    ToggleButton.navigation = toggleButtonNavigation;
                }
            }
        }

        /// <summary>
        /// Shows the credits, or closes every dialog if credits are already open, so one button
        /// toggles them.
        /// </summary>
        public void ShowScrollView()
        {
            MusicManager.PlayButtonClickedSound();
            if (m_CreditsDialog != null)
            {
                ClearVisibleDialogs();
                return;
            }

            ClearVisibleDialogs();
            var credits = new StringBuilder();
            credits.AppendLine();
            credits.AppendLine("Hitchhiker V2.3");
            credits.AppendLine();
            credits.AppendLine("Developed by");
            credits.AppendLine("Sam Porter");
            credits.AppendLine();
            credits.AppendLine("Testers");
            credits.AppendLine("Alex Green");
            credits.AppendLine("Jamie Brook");
            credits.AppendLine("Casey Lane");
            credits.AppendLine("Robin Shaw");
            credits.AppendLine("Taylor Reed");
            credits.AppendLine("Morgan Blake");
            credits.AppendLine("Jordan Frost");
            credits.AppendLine();
            credits.AppendLine("Music/Sound");
            credits.AppendLine();
            credits.AppendLine("Driving electric guitar intro - Lee Carver");
            credits.AppendLine();
            credits.AppendLine("Oh Yeah Blues - Six Strings");
            credits.AppendLine();
            credits.AppendLine("Level Up.wav - soundfan01");
            credits.AppendLine();
            credits.AppendLine("01019 car door 3.wav - foleyuser22");
            credits.AppendLine();
            credits.AppendLine("swoop_quick_01.aif - sfxuser_10001");
            credits.AppendLine();
            credits.AppendLine("sf3-sfx-menu-back.wav - menusounds");
            credits.AppendLine();
            credits.AppendLine("car moving 02.wav - carsounds");
            credits.AppendLine();
            credits.AppendLine("Not Letting Go.mp3");
            credits.AppendLine("Ellis North");
            credits.AppendLine("Attribution 3.0");
            credits.AppendLine();
            credits.AppendLine("Del Carnaval.mp3");
            credits.AppendLine("Los Ejemplos");
            credits.AppendLine("Attribution 2.0 France");
            credits.AppendLine();
            credits.AppendLine("You Got To Feel It Tonight.mp3");
            credits.AppendLine("Example Band");
            credits.AppendLine("Attribution-ShareAlike 3.0");
            credits.AppendLine();
            credits.AppendLine("Kick Back.mp3");
            credits.AppendLine("Ruby Lane");
            credits.AppendLine("Attribution 4.0 International");
            credits.AppendLine();
            credits.AppendLine("Cry.mp3");
            credits.AppendLine("Kito");
            credits.AppendLine("Attribution 4.0 International");
            credits.AppendLine();
            credits.AppendLine("This Small Town.mp3");
            credits.AppendLine("Drew Mason");
            credits.AppendLine("Attribution-ShareAlike 4.0 International");
            // The achievement unlock and the event run on every opening of the credits, not only
            // the first.
            new AppreciationAchievement().Unlock();
            AchievementManager.Current.RaiseAchievementEvent(
                "CreditsWatched",
                new Dictionary<string, object> { { "HasWatchedCredits", 1 } });
            // The close callback clears the field so the next press opens credits again instead of
            // closing.
            m_CreditsDialog = Dialog.ShowCreditsDialog(credits.ToString(), result => m_CreditsDialog = null);
        }

        public void LoadTutorials()
        {
            MusicManager.PlayButtonClickedSound();
            if (m_TutorialDialog != null)
            {
                ClearVisibleDialogs();
                return;
            }

            ClearVisibleDialogs();
            // A first-time player gets a yes/no prompt and anyone else the tutorial picker; both
            // send the answer to LoadTutorialLevel.
            if (!Player.Current.HasPlayedBefore)
            {
                m_TutorialDialog = Dialog.Show(
                    "Play Tutorial",
                    "Would you like to play the tutorial?",
                    "Yes",
                    "No",
                    LoadTutorialLevel,
                    true,
                    true);
            }
            else
            {
                m_TutorialDialog = Dialog.ShowTutorialSelectDialog(LoadTutorialLevel);
            }
        }

        private void LoadTutorialLevel(DialogResult result)
        {
            // Only an accepted result loads the tutorial; any other result just clears the field.
            if (result == DialogResult.Accepted)
            {
                Player.Current.EnforceSideOfRoad();
                DialogController.HideAllDialogs();
                ClearVisibleDialogs();
                LoadingScreen.LoadTutorial();
            }
            // A declined prompt never reaches ClearVisibleDialogs, so the field is cleared here
            // for the button to work again.
            m_TutorialDialog = null;
        }

        public void ShowLeaderboards()
        {
            MusicManager.PlayButtonClickedSound();
            if (m_LeaderboardDialog != null)
            {
                ClearVisibleDialogs();
                return;
            }

            ClearVisibleDialogs();
            m_LeaderboardDialog = Dialog.ShowLearboardDialog(result => m_LeaderboardDialog = null, true);
        }

        public void ShowSettings()
        {
            MusicManager.PlayButtonClickedSound();
            if (m_SettingsDialog != null)
            {
                ClearVisibleDialogs();
                return;
            }

            ClearVisibleDialogs();
            // Settings are saved only on an accepted result, and the field is cleared whatever the
            // result.
            m_SettingsDialog = Dialog.ShowSettingsDialog(result =>
            {
                if (result == DialogResult.Accepted)
                {
                    Player.Current.SaveSettings();
                }
                m_SettingsDialog = null;
            });
        }

        /// <summary>
        /// Unlike the other dialog actions, this plays no click sound.
        /// </summary>
        public void ShowSignUp()
        {
            if (m_SignUpDialog != null)
            {
                ClearVisibleDialogs();
                return;
            }

            ClearVisibleDialogs();
            m_SignUpDialog = Dialog.ShowSignUpDialog(result => m_SignUpDialog = null);
        }

        public void ShowStore()
        {
            // ClearVisibleDialogs closes any open store first, so each press closes and reopens it
            // instead of toggling it off.
            ClearVisibleDialogs();
            ShopScript.Show(false);
        }

        /// <summary>
        /// Destroys rather than hides every dialog, and clears each field, including the kept
        /// hidden one, so no field refers to a destroyed dialog.
        /// </summary>
        public void DestroyVisibleDialogs()
        {
            DialogController.DestroyAllDialogs();

            if (m_DialogtranslatingOff != null)
            {
                m_DialogtranslatingOff.DestroyDialog();
                m_DialogtranslatingOff = null;
            }
            if (m_SettingsDialog != null)
            {
                m_SettingsDialog.DestroyDialog();
                m_SettingsDialog = null;
            }
            if (m_TutorialDialog != null)
            {
                m_TutorialDialog.DestroyDialog();
                m_TutorialDialog = null;
            }
            if (m_CreditsDialog != null)
            {
                m_CreditsDialog.DestroyDialog();
                m_CreditsDialog = null;
            }
            if (m_LeaderboardDialog != null)
            {
                m_LeaderboardDialog.DestroyDialog();
                m_LeaderboardDialog = null;
            }
            if (m_SignUpDialog != null)
            {
                m_SignUpDialog.DestroyDialog();
                m_SignUpDialog = null;
            }
            ShopScript.Close();
        }

        
        /// <summary>
        /// Hides each held dialog and clears its field, so each Show method treats its next press
        /// as an open. If several are held, the kept dialog is the last one checked, in the order
        /// settings, tutorial, credits, leaderboard, sign-up.
        /// </summary>
        private void ClearVisibleDialogs()
        {
            DialogController.HideAllDialogs();

            if (m_SettingsDialog != null)
            {
                m_DialogtranslatingOff = m_SettingsDialog;
                m_SettingsDialog.HideDialog();
                m_SettingsDialog = null;
            }
            if (m_TutorialDialog != null)
            {
                m_DialogtranslatingOff = m_TutorialDialog;
                m_TutorialDialog.HideDialog();
                m_TutorialDialog = null;
            }
            if (m_CreditsDialog != null)
            {
                m_DialogtranslatingOff = m_CreditsDialog;
                m_CreditsDialog.HideDialog();
                m_CreditsDialog = null;
            }
            if (m_LeaderboardDialog != null)
            {
                m_DialogtranslatingOff = m_LeaderboardDialog;
                m_LeaderboardDialog.HideDialog();
                m_LeaderboardDialog = null;
            }
            if (m_SignUpDialog != null)
            {
                m_DialogtranslatingOff = m_SignUpDialog;
                m_SignUpDialog.HideDialog();
                m_SignUpDialog = null;
            }
            ShopScript.Close();
        }

        public void ShowAchievements()
        {
            ClearVisibleDialogs();
            // No field holds this dialog, so unlike credits or settings a second press does not
            // act as a close.
            Dialog.ShowAchievementDialog();
        }
    }
}
