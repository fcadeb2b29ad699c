/*
 * Routes every key-value read and write to FileBasedPrefs, so stored settings go through one
 * place; Save calls FileBasedPrefs.ManualySave.
 */
using UnityEngine;

namespace Assets.Utilities
{
    public static class PlayerPrefsManager
    {
        public static int GetInt(string key)
        {
            return FileBasedPrefs.GetInt(key);
        }

        /// <summary>
        /// defaultValue is passed straight through and is 0 unless given.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0)
        {
            return FileBasedPrefs.GetFloat(key, defaultValue);
        }

        public static string GetString(string key)
        {
            return FileBasedPrefs.GetString(key);
        }

        public static void SetInt(string key, int value)
        {
            FileBasedPrefs.SetInt(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            FileBasedPrefs.SetFloat(key, value);
        }

        public static void SetString(string key, string value)
        {
            FileBasedPrefs.SetString(key, value);
        }

        public static void Save()
        {
            FileBasedPrefs.ManualySave();
        }
    }
}
