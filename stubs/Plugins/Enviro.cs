// Stands in for Enviro (the sky, time-of-day and weather package): EnviroSky.instance keeps the
// game time (following the system clock, simulated with given day and night lengths, or stopped)
// and the weather (its presets, the current one, the wetness it brings), and holds the lighting
// and audio settings the game sets. Nothing is drawn or played: a change of weather is printed to
// the log instead.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>A kind of weather. The host fills EnviroSky.Weather.weatherPresets with these.</summary>
public class EnviroWeatherPreset : ScriptableObject
{
    /// <summary>How wet the ground gets under this weather, 0 (dry) to 1.</summary>
    public float wetnessLevel;

    public static EnviroWeatherPreset Create(string name, float wetnessLevel = 0)
    {
        var preset = CreateInstance<EnviroWeatherPreset>();
        preset.name = name;
        preset.wetnessLevel = wetnessLevel;
        return preset;
    }
}

/// <summary>The weather in force; it carries its preset's name.</summary>
public class EnviroWeatherPrefab
{
    public EnviroWeatherPreset weatherPreset;
    public string name => weatherPreset != null ? weatherPreset.name : string.Empty;
}

public class EnviroWeather
{
    public List<EnviroWeatherPreset> weatherPresets = new List<EnviroWeatherPreset>();
    public EnviroWeatherPrefab currentActiveWeatherPrefab = new EnviroWeatherPrefab();
    /// <summary>The ground's wetness, moving toward the current weather's level.</summary>
    public float curWetness;
    /// <summary>Wetness gained or lost per second while the weather changes.</summary>
    public float wetnessChangeSpeed = 0.05f;
}

public class EnviroTime
{
    public enum TimeProgressMode { None, Simulated, SystemTime }

    public TimeProgressMode ProgressTime = TimeProgressMode.Simulated;
    /// <summary>Real minutes the day (06:00 to 18:00) and the night take when simulated.</summary>
    public float DayLengthInMinutes = 5;
    public float NightLengthInMinutes = 5;
    public int Years = 1, Days = 1, Hours = 12, Minutes, Seconds;
    double m_Fraction;

    internal void Advance(float deltaTime)
    {
        switch (ProgressTime)
        {
            case TimeProgressMode.SystemTime:
                var now = DateTime.Now;
                Years = now.Year; Days = now.DayOfYear; Hours = now.Hour; Minutes = now.Minute; Seconds = now.Second;
                break;
            case TimeProgressMode.Simulated:
                var isDay = Hours >= 6 && Hours < 18;
                var realMinutes = isDay ? DayLengthInMinutes : NightLengthInMinutes;
                if (realMinutes <= 0) return;
                // Twelve game hours pass in realMinutes real minutes.
                var gameSeconds = deltaTime * (12 * 3600.0 / (realMinutes * 60)) + m_Fraction;
                var whole = Math.Floor(gameSeconds);
                m_Fraction = gameSeconds - whole;
                var total = (long)Seconds + 60L * Minutes + 3600L * Hours + (long)whole;
                Days += (int)(total / 86400);
                total %= 86400;
                Hours = (int)(total / 3600); Minutes = (int)(total / 60 % 60); Seconds = (int)(total % 60);
                break;
        }
    }
}

public class EnviroLightShafts
{
    public bool sunLightShafts, moonLightShafts;
}

public class EnviroAudio
{
    public float weatherSFXVolume = 1, ambientSFXVolume = 1;
}

public class EnviroSky : MonoBehaviour
{
    public static EnviroSky instance;

    public EnviroTime GameTime = new EnviroTime();
    public EnviroWeather Weather = new EnviroWeather();
    public EnviroLightShafts LightShafts = new EnviroLightShafts();
    public EnviroAudio Audio = new EnviroAudio();
    public bool volumeLighting;

    /// <summary>Every preset ever in Weather.weatherPresets: ChangeWeather finds names here even
    /// after the list itself has been changed.</summary>
    readonly List<EnviroWeatherPreset> m_Known = new List<EnviroWeatherPreset>();

    void Awake() => instance = this;

    void OnDestroy()
    {
        if (ReferenceEquals(instance, this)) instance = null;
    }

    void Start()
    {
        Learn();
        if (Weather.currentActiveWeatherPrefab.weatherPreset == null && m_Known.Count > 0) SetWeatherOverwrite(m_Known[0]);
    }

    void Update()
    {
        Learn();
        GameTime.Advance(Time.deltaTime);
        var target = Weather.currentActiveWeatherPrefab.weatherPreset?.wetnessLevel ?? 0;
        var step = Weather.wetnessChangeSpeed * Time.deltaTime;
        Weather.curWetness = Math.Abs(target - Weather.curWetness) <= step ? target : Weather.curWetness + Math.Sign(target - Weather.curWetness) * step;
    }

    void Learn()
    {
        foreach (var p in Weather.weatherPresets) if (p != null && !m_Known.Contains(p)) m_Known.Add(p);
    }

    /// <summary>Puts this weather in force at once, wetness included.</summary>
    public void SetWeatherOverwrite(EnviroWeatherPreset preset)
    {
        if (preset == null) return;
        Learn();
        if (!m_Known.Contains(preset)) m_Known.Add(preset);
        Weather.currentActiveWeatherPrefab = new EnviroWeatherPrefab { weatherPreset = preset };
        Weather.curWetness = preset.wetnessLevel;
    }

    /// <summary>Changes to the preset of that name; the ground then wets or dries over time.</summary>
    public void ChangeWeather(string weatherName)
    {
        Learn();
        var preset = m_Known.FirstOrDefault(p => p.name == weatherName);
        if (preset == null)
        {
            Debug.LogWarning($"Enviro: no weather preset named {weatherName}");
            return;
        }
        if (preset != Weather.currentActiveWeatherPrefab.weatherPreset) Debug.Log($"Enviro: the weather changes to {preset.name}");
        Weather.currentActiveWeatherPrefab = new EnviroWeatherPrefab { weatherPreset = preset };
    }
}
