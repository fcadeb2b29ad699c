/*
 * Runs the in-game pause menu: one toggle button pauses or resumes the game, shows or hides the
 * menu through an animator, swaps the button icon and moves keyboard or gamepad focus. The
 * restart, quit-to-main-menu and settings buttons each open a confirmation dialog, and a second
 * press closes it again. Before any of these opens, the shop and the other dialogs are closed, so
 * at most one is tracked at a time. The dialog fields are the shared state: each holds the open
 * dialog of its kind or null, and each dialog's callback sets its field back to null.
 */
using Assets.Levels.SceneScripts;
using Assets.MenuItems.Dialogs;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Store;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.NewUI
{
  public class PauseMenuScript : MonoBehaviour
  {
    #region Fields

    /// <summary>
    /// Whether the menu is open. ToggleMenu and the restart callback flip it, CloseMenu clears it,
    /// and the icon and navigation are chosen from it.
    /// </summary>
    private bool m_IsShowing;

    public Animator SettingsMenuAnimator;

    public Image PauseMenuImage;

    public Button ToggleButton;

    public Button ShopButton;

    public Button MainMenuButton;

    public GameObject PauseMenuGameObject;

    /// <summary>
    /// Assigned in Start, so it refers to the most recently started instance.
    /// </summary>
    public static PauseMenuScript Current;

    private Sprite m_PauseIconSprite;

    private Sprite m_PlayIconSprite;

    /// <summary>
    /// Null when no dialog of this kind is open; the Close* helpers and the dialog callbacks both
    /// reset it.
    /// </summary>
    private Dialog m_ResetGameDialog;

    private Dialog m_QuitToMainMenuDialog;

    private Dialog m_SettingsDialog;

    #endregion

    #region Methods

    private void Start()
    {
      Current = this;

      m_IsShowing = false;

      // The object assigned in the inspector is the pause menu; without one, this object is.
      if (PauseMenuGameObject == null)
        PauseMenuGameObject = gameObject;

      PauseMenuGameObject.SetActive(false);

      m_PauseIconSprite = ObjectPool.GetSprite("PauseMenuIcon");
      m_PlayIconSprite = ObjectPool.GetSprite("PlayMenuIcon");
    }

    public bool IsShowing
    {
      get { return m_IsShowing; }
    }

    public void ToggleMenu()
    {
      // Opening saves the current selection and focuses the toggle button; closing restores the
      // saved selection.
      if (!m_IsShowing)
        UiFocusHelper.SetSelectedGameObject(ToggleButton.gameObject);
      else
        UiFocusHelper.ResetPreviouslySelectedGameObject();

      MusicManager.PlayButtonClickedSound();

      // The pause branch follows RoadManager.IsGamePaused, not m_IsShowing. Open dialogs are
      // closed before resuming, so none stays up over a running game.
      if (RoadManager.IsGamePaused)
      {
        CloseAnyOpenDialogs();
        RoadManager.ResumeGame();
      }
      else
        RoadManager.PauseGame();
      m_IsShowing = !m_IsShowing;
      SetMenuVisibility(m_IsShowing);
      SetMenuNavigation();
    }

    public void CloseMenu()
    {
      // Only the flag and the animation change; pause state, focus and navigation are left as they
      // are.
      m_IsShowing = false;
      SetMenuVisibility(m_IsShowing);
    }

    private void SetMenuNavigation()
    {
      if (ToggleButton != null && MainMenuButton != null)
      {
        Navigation navigation;
        // Closed, the toggle button has no left or right neighbours. Open, it links left to the
        // shop button and right to the main menu button.
        if (!m_IsShowing)
        {
          navigation = ToggleButton.navigation;
          navigation.selectOnLeft = null;
          navigation.selectOnRight = null;
          ToggleButton.navigation = navigation;
        }
        else
        {
          navigation = ToggleButton.navigation;
          navigation.selectOnRight = MainMenuButton;
          navigation.selectOnLeft = ShopButton;
          ToggleButton.navigation = navigation;
        }
      }
    }

    private void SetMenuIcon()
    {
      PauseMenuImage.sprite = m_IsShowing ? m_PlayIconSprite : m_PauseIconSprite;
    }

    /// <summary>
    /// The parameter is passed straight to the "IsShowing" bool. The icon changes only when an
    /// animator is present.
    /// </summary>
    private void SetMenuVisibility(bool isShowing)
    {
      if (SettingsMenuAnimator != null)
      {
        SettingsMenuAnimator.enabled = true;
        SettingsMenuAnimator.SetBool("IsShowing", isShowing);
        SetMenuIcon();
      }
    }

    public void ResetGame()
    {
      MusicManager.PlayButtonClickedSound();
      CloseShop();
      CloseQuitToMenuDialog();
      CloseSettingsDialog();

      // A second press while this dialog is open just hides it.
      if (m_ResetGameDialog != null)
      {
        m_ResetGameDialog.HideDialog();
        m_ResetGameDialog = null;
        return;
      }

      if (RoadManager.TimeTrialManager.HasActiveTimeTrial)
      {
        m_ResetGameDialog = Dialog.Show("End Time Trial", "Would you like to end the current time trial?", "Yes", "No", dialogResult =>
        {
          if (dialogResult == DialogResult.Accepted)
          {
            // The game is paused while the dialog is up, so ToggleMenu resumes it, closes dialogs
            // and hides the menu before the timer is changed.
            ToggleMenu();
            RoadManager.SetTimerTo1();
          }

          m_ResetGameDialog = null;
        }, true, true);
      }
      else
      {
        m_ResetGameDialog = Dialog.Show("Restart Mission", "Would you like to restart the current mission?", "Yes", "No", dialogResult =>
        {
          if (dialogResult == DialogResult.Accepted)
          {
            LevelManager.CurrentLevel.Reset();
            // Hides the menu by flipping the flag and animating, without calling
            // RoadManager.ResumeGame.
            m_IsShowing = !m_IsShowing;
            SetMenuVisibility(m_IsShowing);
          }
          m_ResetGameDialog = null;
        }, true, true);
      }
    }

    public void LoadMainMenu()
    {
      MusicManager.PlayButtonClickedSound();
      CloseShop();
      CloseResetGameDialog();
      CloseSettingsDialog();

      if (m_QuitToMainMenuDialog != null)
      {
        m_QuitToMainMenuDialog.HideDialog();
        m_QuitToMainMenuDialog = null;
      }
      else
      {
        m_QuitToMainMenuDialog = Dialog.Show("Quit Game", "Would you like to return to the main menu?", "Yes", "No", dialogResult =>
        {
          if (dialogResult == DialogResult.Accepted)
          {
            // Progress is saved before the main menu is loaded.
            Player.Current.Save();
            LevelManager.NavigateToMainMenu();
          }

          m_QuitToMainMenuDialog = null;
        }, true, true);
      }
    }

    public void ShowSettings()
    {
      MusicManager.PlayButtonClickedSound();
      CloseShop();
      CloseQuitToMenuDialog();
      CloseResetGameDialog();

      if (m_SettingsDialog != null)
      {
        m_SettingsDialog.HideDialog();
        m_SettingsDialog = null;
        return;
      }

      m_SettingsDialog = Dialog.ShowSettingsDialog(dialogResult =>
      {
        if (dialogResult == DialogResult.Accepted)
        {
          // Settings are saved only on accept; the field is cleared either way.
          Player.Current.SaveSettings();
        }

        m_SettingsDialog = null;
      });
    }

    public void ShowShop()
    {
      MusicManager.PlayButtonClickedSound();
      CloseAnyOpenDialogs();
      ShopScript.Show(false);
    }

    private void CloseAnyOpenDialogs()
    {
      CloseShop();
      CloseQuitToMenuDialog();
      CloseResetGameDialog();
      CloseSettingsDialog();
    }

    private void CloseShop()
    {
      ShopScript.Close();
    }

    private void CloseQuitToMenuDialog()
    {
      if (m_QuitToMainMenuDialog != null)
      {
        m_QuitToMainMenuDialog.HideDialog();
        m_QuitToMainMenuDialog = null;
      }
    }

    private void CloseSettingsDialog()
    {
      if (m_SettingsDialog != null)
      {
        m_SettingsDialog.HideDialog();
        m_SettingsDialog = null;
      }
    }

    private void CloseResetGameDialog()
    {
      if (m_ResetGameDialog != null)
      {
        m_ResetGameDialog.HideDialog();
        m_ResetGameDialog = null;
      }
    }
    #endregion
  }
}
