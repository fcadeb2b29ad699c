/*
 * Drives a profile side panel: the toggle button slides it in and out through an animator and
 * rewires up and down navigation. The other public methods are button handlers that rate the app,
 * open fixed external pages in the browser or show the achievements dialog. Unlike the pause menu,
 * toggling here does not pause the game.
 */
using Assets.MenuItems.Dialogs;
using Assets.MusicAndSound;
using Assets.PlatformFeatures;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.NewUI
{
  public class ProfileMenuScript : MonoBehaviour
  {
    public Animator PanelAnimator;

    private bool m_IsShowing;

    public Button ToggleButton;

    public Button FirstNavigationButton;

    public Button LastNavigationButton;

    private void Start()
    {
      m_IsShowing = false;
    }

    public void ToggleMenu()
    {
      MusicManager.PlayButtonClickedSound();
      m_IsShowing = !m_IsShowing;
      SetMenuNavigation();
      // The animator parameter is set after navigation, so focus links already match the new
      // state.
      PanelAnimator.SetBool("IsShowing", m_IsShowing);
    }

    public void RateApplication()
    {
      PlatformFeatureManager.Current.RateApplication();
    }

    /// <summary>
    /// Closed, the toggle button keeps no up or down link, so focus cannot move into the hidden
    /// panel.
    /// </summary>
    private void SetMenuNavigation()
    {
      if (ToggleButton != null && FirstNavigationButton != null)
      {
        Navigation newNavigation;
        if (!m_IsShowing)
        {
          newNavigation = ToggleButton.navigation;
          newNavigation.selectOnUp = null;
          newNavigation.selectOnDown = null;
          ToggleButton.navigation = newNavigation;
        }
        else
        {
          newNavigation = ToggleButton.navigation;
          // Opening links up to the first panel button and down to the last.
          newNavigation.selectOnUp = FirstNavigationButton;
          newNavigation.selectOnDown = LastNavigationButton;
          ToggleButton.navigation = newNavigation;
        }
      }
    }

    /// <summary>
    /// Each of these handlers opens a fixed page in the platform browser and changes no state.
    /// </summary>
    public void ShowOtherGames()
    {
      Application.OpenURL("http://www.windowsphone.com/en-us/search?q=examplestudio");
    }

    public void ShowTwitter()
    {
      Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    public void ShowFacebook()
    {
      Application.OpenURL("http://www.facebook.com/examplestudio");
    }

    public void ShowWebsite()
    {
      Application.OpenURL("http://www.examplestudio.example");
    }

    public void ShowAchievements()
    {
      Dialog.ShowAchievementDialog();
    }

  }
}
