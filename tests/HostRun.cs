using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;

namespace Game.Tests
{
    /// <summary>
    /// Plays the game as a player would: starts the host in its own process (the game keeps static
    /// state, so each run is fresh) with its own prefs file, types the commands and returns what it printed.
    /// </summary>
    public sealed class HostRun : IDisposable
    {
        public string PrefsPath { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

        /// <summary>Settings for the host's process, beside the prefs file (e.g. HTTP_PROXY).</summary>
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string>();

        Process Start()
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.Environment["FILEBASEDPREFS_PATH"] = PrefsPath;
            foreach (var setting in Environment) info.Environment[setting.Key] = setting.Value;
            return Process.Start(info);
        }

        public string Play(params string[] commands)
        {
            using var process = Start();
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException(output.Result); }
            return output.Result;
        }

        /// <summary>
        /// Starts from a saved profile, as a returning player: the values go into the prefs file as
        /// the game saves them (ints, floats and strings).
        /// </summary>
        public void Profile(params (string key, object value)[] values)
        {
            var sections = new[] { typeof(int), typeof(float), typeof(string) }.Select(t =>
                string.Join(",", values.Where(v => v.value.GetType() == t)
                    .Select(v => $"\"{v.key}\":{(t == typeof(string) ? "\"" + v.value + "\"" : Convert.ToString(v.value, CultureInfo.InvariantCulture))}"))).ToArray();
            File.WriteAllText(PrefsPath, $"{{\"Ints\":{{{sections[0]}}},\"Floats\":{{{sections[1]}}},\"Strings\":{{{sections[2]}}}}}");
        }

        Process m_Session;

        /// <summary>
        /// Plays a step at a time, as a player who watches the screen before the next move: types
        /// the commands into one running game and returns what it printed for them.
        /// </summary>
        public string Send(params string[] commands)
        {
            m_Session ??= Start();
            foreach (var command in commands.Append("objects -")) m_Session.StandardInput.WriteLine(command);
            var output = new System.Text.StringBuilder();
            for (string line; (line = m_Session.StandardOutput.ReadLine()) != null && line != "> objects -";) output.AppendLine(line);
            return output.ToString();
        }

        public string Prefs => File.Exists(PrefsPath) ? File.ReadAllText(PrefsPath) : "";

        /// <summary>A value of the saved profile ("2", "8400"), empty when none is saved.</summary>
        public string Saved(string key) => System.Text.RegularExpressions.Regex.Match(Prefs, $"\"{key}\":\\s*([^,\\s}}]+)").Groups[1].Value;

        public void Dispose()
        {
            if (m_Session != null) { m_Session.StandardInput.Close(); if (!m_Session.WaitForExit(10000)) m_Session.Kill(); m_Session.Dispose(); }
            File.Delete(PrefsPath);
        }
    }
}
