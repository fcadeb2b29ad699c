/*
 * Settings panel that loads the player's saved side of road, sound, volume, quality and name into
 * its controls on Start. The change handlers then write each edit back to Player.Current and apply
 * it through RoadManager, MusicManager or LevelManager. Which controls are shown or editable is
 * recomputed every frame from platform support and from whether the start menu is showing.
 */
using System.Linq;
using Assets.Levels.SceneScripts;
using Assets.MenuItems.Dialogs;
using Assets.MusicAndSound;
using Assets.PlatformFeatures;
using Assets.RoadSegments;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.NewUI
{
  public class SettingPanelScript : DialogScript
  {
    #region Fields

    public Slider SideOfRoadSlider;

    public GameObject SettingPanel;

    public Slider VolumeSlider;

    public Text InformationText;

    public InputField PlayerNameInput;

    public Button CreateLiveTileButton;

    public GameObject QualityPanel;

    public Toggle MusicToggle;

    public Animator SettingsAnimator;

    public Dropdown QualityDropDown;

    #endregion

    #region Methods

    private void Start()
    {
      // The slider encodes side of road as 0 for left and 1 for right; SideOfRoadSet reads it back
      // the same way.
      if (Player.Current.SideOfRoad == SideOfRoad.Left) SideOfRoadSlider.value = 0;
      else SideOfRoadSlider.value = 1;

      MusicToggle.isOn = RoadManager.SoundEnabled;
      VolumeSlider.interactable = RoadManager.SoundEnabled;

      VolumeSlider.value = Player.Current.GameVolume;

      try
      {
        // Handheld devices lose the last quality option. If the options list is empty, Last()
        // throws and the empty catch leaves the list unchanged.
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
          var option = QualityDropDown.options.Last();
          QualityDropDown.options.Remove(option);
        }
      }
      catch
      {
      }
      // Set after any option is removed, so the saved level indexes the shortened list.
      QualityDropDown.value = Player.Current.QualityLevel;

      SetControlInteraction();
      if (PlayerNameInput != null)
      {
        PlayerNameInput.interactable = Player.Current.CanEditPlayerName;
        PlayerNameInput.text = Player.Current.PlayerName;
      }

      MusicManager.PlayMenuSwoop();
    }

    private void SetControlInteraction()
    {
      // Live tile button and quality panel appear only where the platform supports them; the side
      // of road can be changed only from the start menu.
      CreateLiveTileButton.gameObject.SetActive(PlatformFeatureManager.Current.SupportsLiveTiles);
      QualityPanel.SetActive(PlatformFeatureManager.Current.SupportsQualitySettings);
      InformationText.gameObject.SetActive(!RoadManager.IsAtStartMenu);
      SideOfRoadSlider.interactable = RoadManager.IsAtStartMenu;
    }

    private void Update()
    {
      // Rechecked every frame, so controls follow changes such as leaving the start menu while the
      // panel is open.
      SetControlInteraction();
    }

    public void MusicToggled(bool musicOn)
    {
      // The current slider volume is stored first, so turning sound back on uses the last chosen
      // level.
      Player.Current.GameVolume = VolumeSlider.value;
      if (musicOn)
      {
        RoadManager.EnableSound(true);
        VolumeSlider.interactable = true;
      }
      else
      {
        RoadManager.EnableSound(false);
        VolumeSlider.interactable = false;
      }
    }

    public void SideOfRoadSet(float amount)
    {
      if (amount > 0)
        Player.Current.SetSideOfRoad(SideOfRoad.Right);
      else
        Player.Current.SetSideOfRoad(SideOfRoad.Left);
    }

    public void SetQualityLevel(int level)
    {
      // Stores the dropdown's current index, saves settings and then applies quality.
      Player.Current.QualityLevel = QualityDropDown.value;
      Player.Current.SaveSettings();
      LevelManager.SetQuality();
    }

    public void VolumeChanged(float amount)
    {
      Player.Current.GameVolume = amount;
      MusicManager.ChangeVolumeLevel();
      // Re-applies the current on or off state so the new volume takes effect.
      RoadManager.EnableSound(RoadManager.SoundEnabled);
    }

    public void EndEdit(string result)
    {
      // Every asterisk is removed before saving: "A*b*" becomes "Ab".
      var formattedResult = result.Replace("*", "");
      Player.Current.SetPlayerName(formattedResult);
    }

    public void CreateLiveTile()
    {
      PlatformFeatureManager.Current.CreateLiveTile();
    } 

    #endregion
  }
}
