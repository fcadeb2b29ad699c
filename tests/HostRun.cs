using System;
using System.Diagnostics;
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

        public string Play(params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.Environment["FILEBASEDPREFS_PATH"] = PrefsPath;
            using var process = Process.Start(info);
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException(output.Result); }
            return output.Result;
        }

        public string Prefs => File.Exists(PrefsPath) ? File.ReadAllText(PrefsPath) : "";

        public void Dispose() => File.Delete(PrefsPath);
    }
}
