// Stands in for FileBasedPrefs (a PlayerPrefs replacement that keeps its values in a file). The
// file is named by the FILEBASEDPREFS_PATH environment variable, else "prefs.txt" in the working
// folder. It is read on first use (and again if that variable changes), and written as JSON by
// ManualySave; the setters only change the values in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class FileBasedPrefs
{
    sealed class Data
    {
        public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
    }

    static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
    {
        WriteIndented = true,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };
    static Data s_Data;
    static string s_LoadedFrom;

    /// <summary>The file the values live in.</summary>
    public static string FilePath
    {
        get
        {
            var path = Environment.GetEnvironmentVariable("FILEBASEDPREFS_PATH");
            return Path.GetFullPath(string.IsNullOrEmpty(path) ? "prefs.txt" : path);
        }
    }

    static Data Values
    {
        get
        {
            var path = FilePath;
            if (s_Data == null || s_LoadedFrom != path)
            {
                s_LoadedFrom = path;
                s_Data = File.Exists(path) && new FileInfo(path).Length > 0
                    ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path), s_Json) ?? new Data()
                    : new Data();
            }
            return s_Data;
        }
    }

    public static string GetString(string key, string defaultValue = "") => Values.Strings.TryGetValue(key, out var v) ? v : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Values.Ints.TryGetValue(key, out var v) ? v : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => Values.Floats.TryGetValue(key, out var v) ? v : defaultValue;

    public static void SetString(string key, string value) => Values.Strings[key] = value;
    public static void SetInt(string key, int value) => Values.Ints[key] = value;
    public static void SetFloat(string key, float value) => Values.Floats[key] = value;

    /// <summary>Writes every value to the file.</summary>
    public static void ManualySave()
    {
        var path = FilePath;
        var data = Values;
        var folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        File.WriteAllText(path, JsonSerializer.Serialize(data, s_Json));
    }
}
