namespace Assets.Levels.SceneScripts
{
    using Characters;
    using Collectables;
    using Instructions;
    using MenuItems;
    using MenuItems.NewUI;
    using MenuItems.NewUI.ButtonMenu;
    using MusicAndSound;
    using RoadSegments;
    using SceneLogic;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Defines the <see cref="MainLevelScript" />.
    /// </summary>
    public class MainLevelScript : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Defines the CentralParkMaterial.
        /// </summary>
        public Material CentralParkMaterial;

        /// <summary>
        /// Defines the SkyScraperMaterial.
        /// </summary>
        public Material SkyScraperMaterial;

        /// <summary>
        /// Defines the ThreeWideShopMaterial.
        /// </summary>
        public Material ThreeWideShopMaterial;

        /// <summary>
        /// Defines the FlatsMaterial.
        /// </summary>
        public Material FlatsMaterial;

        /// <summary>
        /// Defines the BarMaterial.
        /// </summary>
        public Material BarMaterial;

        /// <summary>
        /// Defines the WeddingCakeMaterial.
        /// </summary>
        public Material WeddingCakeMaterial;

        /// <summary>
        /// Defines the LastBuildingMaterial.
        /// </summary>
        public Material LastBuildingMaterial;

        /// <summary>
        /// Defines the SmallHouseMaterial.
        /// </summary>
        public Material SmallHouseMaterial;

        /// <summary>
        /// Defines the MediumHouseMaterial.
        /// </summary>
        public Material MediumHouseMaterial;

        /// <summary>
        /// Defines the CoffeShopMaterial.
        /// </summary>
        public Material CoffeShopMaterial;

        /// <summary>
        /// Defines the OldBuildingMaterial.
        /// </summary>
        public Material OldBuildingMaterial;

        /// <summary>
        /// Defines the WideShop2Material.
        /// </summary>
        public Material WideShop2Material;

        /// <summary>
        /// Defines the ElectricityBuildingMaterial.
        /// </summary>
        public Material ElectricityBuildingMaterial;

        /// <summary>
        /// Defines the HighRiseBuildingMaterial.
        /// </summary>
        public Material HighRiseBuildingMaterial;

        /// <summary>
        /// Defines the ShopHouseMaterial.
        /// </summary>
        public Material ShopHouseMaterial;

        /// <summary>
        /// Defines the LShapeBuildingPrefab.
        /// </summary>
        public Material LShapeBuildingPrefab;

        /// <summary>
        /// Defines the SmallSkyScraper.
        /// </summary>
        public Material SmallSkyScraper;

        /// <summary>
        /// Defines the WideBuildingWithShopMaterial.
        /// </summary>
        public Material WideBuildingWithShopMaterial;

        /// <summary>
        /// Defines the TollBoothMaterial.
        /// </summary>
        public Material TollBoothMaterial;

        /// <summary>
        /// Defines the CarMaterial.
        /// </summary>
        public Material CarMaterial;

        /// <summary>
        /// Defines the SignalBox1Material.
        /// </summary>
        public Material SignalBox1Material;

        /// <summary>
        /// Defines the SignalBox2Material.
        /// </summary>
        public Material SignalBox2Material;

        /// <summary>
        /// Defines the Building13DMaterial.
        /// </summary>
        public Material Building13DMaterial;

        /// <summary>
        /// Defines the Building47DMaterial.
        /// </summary>
        public Material Building47DMaterial;

        /// <summary>
        /// Defines the Building79DMaterial.
        /// </summary>
        public Material Building79DMaterial;

        /// <summary>
        /// Defines the CarHeadlightMaterial.
        /// </summary>
        public Material CarHeadlightMaterial;

        /// <summary>
        /// Defines the LampPostMaterial.
        /// </summary>
        public Material LampPostMaterial;

        /// <summary>
        /// Defines the LampPostBulbMaterial.
        /// </summary>
        public Material LampPostBulbMaterial;

        /// <summary>
        /// Defines the Station3Material.
        /// </summary>
        public Material Station3Material;

        /// <summary>
        /// Defines the Station4Material.
        /// </summary>
        public Material Station4Material;

        /// <summary>
        /// Defines the Station5Material.
        /// </summary>
        public Material Station5Material;

        /// <summary>
        /// Defines the CloudSprite.
        /// </summary>
        public Sprite CloudSprite;

        /// <summary>
        /// Defines the RainSprite.
        /// </summary>
        public Sprite RainSprite;

        /// <summary>
        /// Defines the SunSprite.
        /// </summary>
        public Sprite SunSprite;

        /// <summary>
        /// Defines the MoonSprite.
        /// </summary>
        public Sprite MoonSprite;

        /// <summary>
        /// Defines the ThunderSprite.
        /// </summary>
        public Sprite ThunderSprite;

        /// <summary>
        /// Defines the CloudMoonSprite.
        /// </summary>
        public Sprite CloudMoonSprite;

        /// <summary>
        /// Defines the CloudSunSprite.
        /// </summary>
        public Sprite CloudSunSprite;

        /// <summary>
        /// Defines the CloudHeavySprite.
        /// </summary>
        public Sprite CloudHeavySprite;

        /// <summary>
        /// Defines the RainHeavySprite.
        /// </summary>
        public Sprite RainHeavySprite;

        /// <summary>
        /// Defines the m_MaterialsToChange.
        /// </summary>
        private List<Material> m_MaterialsToChange;

        /// <summary>
        /// Defines the Materials.
        /// </summary>
        public List<EditorListItem> Materials = new List<EditorListItem>(28);

        /// <summary>
        /// Defines the CarFlames.
        /// </summary>
        public ParticleSystem CarFlames;

        /// <summary>
        /// Defines the m_WeatherPresets.
        /// </summary>
        private List<EnviroWeatherPreset> m_WeatherPresets = new List<EnviroWeatherPreset>();

        /// <summary>
        /// Defines the m_WeatherSet.
        /// </summary>
        private bool m_WeatherSet;

        /// <summary>
        /// Defines the m_IsDark.
        /// </summary>
        private bool m_IsDark;

        /// <summary>
        /// Defines the m_CurrentWeatherIndex.
        /// </summary>
        private int m_CurrentWeatherIndex;

        /// <summary>
        /// Defines the m_MinuteWeatherLastUpdatedOn.
        /// </summary>
        private int m_MinuteWeatherLastUpdatedOn;

        /// <summary>
        /// Defines the Current.
        /// </summary>
        public static MainLevelScript Current;

        /// <summary>
        /// Defines the CharacterDirector
        /// </summary>
        public UnityEngine.Playables.PlayableDirector CharacterDirector;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The Start method.
        /// </summary>
        private void Start()
        {
            // The order below matters: quality is set before the level, and IsLoading and Current
            // are set last, once setup is done.
            RoadManager.SoundEnabled = true;

            MusicManager.PlayMainMusic();

            LevelManager.SetQuality();
            LevelManager.SetLevel(new MainLevel());
            LevelManager.SetupTimer();

            InformationMessageManager.ClearAllMessages();

            // Emission control only runs when CentralParkMaterial is assigned, because Update
            // tests the list built here before calling UpdateTimeOfDay.
            if (CentralParkMaterial != null)
            {
                m_MaterialsToChange = new List<Material>()
                {
                    CentralParkMaterial,
                    SkyScraperMaterial,
                    ThreeWideShopMaterial,
                    FlatsMaterial,
                    BarMaterial,
                    WeddingCakeMaterial,
                    LastBuildingMaterial,
                    SmallHouseMaterial,
                    MediumHouseMaterial,
                    CoffeShopMaterial,
                    OldBuildingMaterial,
                    WideShop2Material,
                    ElectricityBuildingMaterial,
                    HighRiseBuildingMaterial,
                    ShopHouseMaterial,
                    LShapeBuildingPrefab,
                    SmallSkyScraper,
                    WideBuildingWithShopMaterial,
                    TollBoothMaterial,
                    CarMaterial,
                    SignalBox1Material,
                    SignalBox2Material,
                    Building13DMaterial,
                    Building47DMaterial,
                    Building79DMaterial,
                    Station3Material,
                    Station4Material,
                    Station5Material,
                };
            }

            if (this.CarFlames != null)
            {
                // RoadManager only takes the flames when this scene supplies them. Otherwise
                // whatever it already holds is kept.
                RoadManager.CarFlames = this.CarFlames;
            }

            LoadingScreen.IsLoading = false;
            // Current is assigned last, so other code only sees the instance after Start has
            // finished.
            Current = this;
        }

        /// <summary>
        /// The Update method.
        /// </summary>
        private void Update()
        {
            LevelManager.HandleInput();

            // UpdateTimeOfDay also advances the weather, so without the material list the weather
            // never cycles after the first pick. It runs first, so the first weather icon below
            // already knows whether it is dark.
            if (m_MaterialsToChange != null)
                this.UpdateTimeOfDay();

            // SetWeather runs every frame but does its work only once, after EnviroSky is
            // available and has presets.
            this.SetWeather();
        }

        /// <summary>
        /// The SetWeather method.
        /// </summary>
        private void SetWeather()
        {
            // The flag stops the preset list from being built again on later frames.
            if (!m_WeatherSet && EnviroSky.instance != null && EnviroSky.instance.Weather.weatherPresets.Count > 0)
            {
                // A copy: Reverse and RemoveAt below must leave EnviroSky's own list as it is.
                var presets = EnviroSky.instance.Weather.weatherPresets.ToList();

                m_WeatherPresets.AddRange(presets);
                presets.Reverse();
                presets.RemoveAt(0);
                // Dropping both ends makes a back-and-forth cycle. For example, presets A,B,C,D
                // become A,B,C,D,C,B, and wrapping then returns to A with no repeats. With a
                // single preset the list is empty after the first removal, and the cycle is A.
                if (presets.Count > 0)
                    presets.RemoveAt(presets.Count - 1);
                m_WeatherPresets.AddRange(presets);

                // The upper bound of Random.Next is exclusive, so the pick ranges from 0 to
                // Count-2. For the six-entry example that is 0 to 4.
                m_CurrentWeatherIndex = RoadManager.Random.Next(0, m_WeatherPresets.Count - 1);

                var preset = m_WeatherPresets.ElementAt(m_CurrentWeatherIndex);

                // The overwrite applies the starting preset without a transition. Later changes go
                // through ChangeWeather instead.
                EnviroSky.instance.SetWeatherOverwrite(preset);

                // UpdateTimeOfDay runs before this in Update and sets m_IsDark, so the first icon
                // picks the day or night variant.
                this.UpdateCurrentWeatherIcon(preset.name);
                m_WeatherSet = true;
                // Storing the current minute stops UpdateWeather from advancing on this same
                // minute.
                m_MinuteWeatherLastUpdatedOn = EnviroSky.instance.GameTime.Minutes;
            }
        }

        /// <summary>
        /// Update the time of day by getting the current time every tick and setting emissions on the newly specified material.
        /// </summary>
        public void UpdateTimeOfDay()
        {
            // The evening ramp starts at 17, and full daylight begins at 8.
            var evening = 17;
            var morning = 8;

            // define emission light on new buildings.
            var emLight = 0f;
            var skytime = EnviroSky.instance.GameTime;
            int hours = skytime.Hours;

            if (hours == 0)
            {
                Player.Current.HasPlayedTheGameAtMidnight = 1;
            }

            // is it evening?
            if (hours >= evening && hours < (evening + 1))
            {
                // This ramps from 0 to about 0.49 across hour 17. For example, 17:30 gives 30/120
                // = 0.25.
                emLight = skytime.Minutes / 120f;
            }

            if (hours >= evening + 1)
            {
                // This continues from 0.5. For example, 18:30 gives 0.5 + 30/120 = 0.75.
                emLight = 0.5f + (skytime.Minutes / 120f);
            }

            if (hours >= evening + 2)
            {
                emLight = 1f;
            }

            // From 00:00 to 06:59 the emission is full, matching the value from 19:00 onward.
            if (hours >= 0 && hours <= morning - 2)
            {
                //it is night
                emLight = 1f;
            }

            // With whole-number hours, only hour 7 matches, which gives 0.5.
            if (hours > morning - 2 && hours < morning)
            {
                // just before morning
                emLight = 0.5f;
            }

            if (hours > morning - 1 && hours < morning)
            {
                emLight = 0.1f;
            }

            //update helper
            foreach (Material material in m_MaterialsToChange)
            {
                // Every listed material gets the same emission, so none of them may be null.
                material.SetColor("_EmissionColor", Color.white * emLight);
            }

            var min = 0;
            var max = 0;

            m_IsDark = false;

            // Dark covers hours 17 to 23 and 0 to 7. In daylight, min and max stay 0.
            if (hours >= evening && hours <= 24)
            {
                m_IsDark = true;

                min = 2;
                max = 10;
            }

            if (hours >= 0 && hours <= morning - 1)
            {
                m_IsDark = true;

                min = 2;
                max = 10;
            }

            // The headlights use the smaller fade distance (2) and the lamp posts the larger one
            // (10). Both are 0 by day.
            CarHeadlightMaterial.SetFloat("_FadeDist", min);
            LampPostMaterial.SetFloat("_FadeDist", max);
            LampPostBulbMaterial.SetFloat("_FadeDist", max);

            // The weather check runs after m_IsDark is updated, so a new icon uses the current day
            // or night state.
            this.UpdateWeather(skytime);
        }

        /// <summary>
        /// The update weather function.
        /// </summary>
        /// <param name="gametime">The gametime<see cref="EnviroTime" />.</param>
        public void UpdateWeather(EnviroTime gametime)
        {
            // Advancing every three game minutes is guarded by the last minute used, so the many
            // frames within one game minute trigger only one change.
            if (m_WeatherPresets.Any() && gametime.Minutes % 3 == 0 && gametime.Minutes != m_MinuteWeatherLastUpdatedOn)
            {
                this.MoveToNextWeatherType();
                m_MinuteWeatherLastUpdatedOn = gametime.Minutes;
            }
        }

        /// <summary>
        /// The SwitchToSimulated.
        /// </summary>
        public void SwitchToSimulated()
        {
            EnviroSky.instance.GameTime.ProgressTime = EnviroTime.TimeProgressMode.Simulated;
            // Day and night each last half a real minute, so a full cycle takes one minute.
            EnviroSky.instance.GameTime.DayLengthInMinutes = 0.5f;
            EnviroSky.instance.GameTime.NightLengthInMinutes = 0.5f;
        }

        /// <summary>
        /// The SwitchToSystemTime method.
        /// </summary>
        public void SwitchToSystemTime()
        {
            EnviroSky.instance.GameTime.ProgressTime = EnviroTime.TimeProgressMode.SystemTime;
        }

        /// <summary>
        /// The SwitchToNone.
        /// </summary>
        public void SwitchToNone()
        {
            EnviroSky.instance.GameTime.ProgressTime = EnviroTime.TimeProgressMode.None;
        }

        public void MoveToNextWeatherType()
        {
            m_CurrentWeatherIndex++;

            // The index wraps to 0 after the last preset, so the list repeats endlessly.
            if (m_CurrentWeatherIndex > m_WeatherPresets.Count - 1)
            {
                m_CurrentWeatherIndex = 0;
            }

            var weatherName = m_WeatherPresets.ElementAt(m_CurrentWeatherIndex).name;

            // Change by name, so the list entry's name must match a preset known to EnviroSky.
            EnviroSky.instance.ChangeWeather(weatherName);

            this.UpdateCurrentWeatherIcon(weatherName);
        }

        private void UpdateCurrentWeatherIcon(string presetName)
        {
            Sprite image = null;

            // The names must match the preset names exactly. Any other name leaves image null, and
            // null is still passed to the menu.
            switch (presetName)
            {
                case "Cloudy 1":

                    // Cloudy 1 and Clear Sky are the only presets with separate day and night
                    // icons, chosen from m_IsDark.
                    image = m_IsDark ? this.CloudMoonSprite : this.CloudSunSprite;
                    break;

                case "Cloudy 2":
                    image = this.CloudSprite;
                    break;

                case "Cloudy 3":
                    image = this.CloudHeavySprite;
                    break;

                case "Clear Sky":

                    image = m_IsDark ? this.MoonSprite : this.SunSprite;
                    break;

                case "Light Rain":
                    image = this.RainSprite;
                    break;

                case "Heavy Rain":
                    image = this.RainHeavySprite;
                    break;

                case "Storm":
                    image = this.ThunderSprite;
                    break;

                default:
                    break;
            }

            MenuControllerScript.Current.SetWeatherImage(image);
        }

        public void PlayCharacterDirector()
        {
            // The director's GameObject switches between active and inactive on every call, and
            // Play runs both times.
            CharacterDirector.gameObject.SetActive(!CharacterDirector.gameObject.activeSelf);
            CharacterDirector.Play();
        }


        #endregion Methods
    }
}
