using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Trains, helicopters, the points of interest, the park and the ducks.</summary>
    public class RideTests
    {
        static readonly string[] s_StartMission = { "wait 2", "click MenuItemScript.ButtonClicked Play Game", "wait 1", "click CarouselUIScript.SelectButtonClicked", "wait 2" };
        static readonly string[] s_QuitToMainMenu = { "key Escape", "click PauseMenuScript.LoadMainMenu", "click DialogScript.OkButtonClicked" };

        static string[] Commands(params string[] commands) => s_StartMission.Concat(commands).Concat(s_QuitToMainMenu).ToArray();

        static int Saved(HostRun run, string key) => int.Parse(Regex.Match(run.Prefs, $"\"{key}\":\\s*(\\d+)").Groups[1].Value);

        [Fact]
        public void AVisitedStatueAndAClickedDuckAreCounted()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(Commands("tap Statue3", "wait 1", "click MenuItemScript.ButtonClicked Enter", "wait 2",
                "click MenuItemScript.ButtonClicked Leave", "wait 2", "tap PipDuck", "wait 1"));

            Assert.Matches(@"> click MenuItemScript.ButtonClicked Enter\n\+ \[MenuItemScript\] Leave", output);
            Assert.Contains("+ [-] What Do You Call A Cat That Swallows A Duck? ...A duck-filled-fatty-pus", output);
            Assert.DoesNotContain("Exception", output);
            Assert.Equal(1, Saved(run, "HasVisitedPOI3"));
            Assert.Equal(1, Saved(run, "NumberOfPOIVisited"));
            Assert.True(Saved(run, "NumberOfDucksSelected") > 0);
        }

        /// <summary>Trains leave station 1 for the old town ("Train3", z -26) unless the player switches the south signal to the park line ("Train2", z -25).</summary>
        [Fact]
        public void SwitchingTheSouthSignalSendsTheTrainThroughThePark()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("PlayerLevel", 20f));
            var output = run.Play(s_StartMission.Concat(new[] { "tap MainGameSouthSignalPoint", "wait 1", "click MenuItemScript.ButtonClicked Switch", "wait 25", "objects Train" }).ToArray());

            Assert.Contains("+ [MenuItemScript] Switch", output);
            Assert.Matches(@"\nTrain \(\d+\.\d, 0\.0, -25\.0\)", output);
        }

        /// <summary>Station 3 lies in the old town (player level 20): while it is closed, trains pass it without stopping.</summary>
        [Theory]
        [InlineData(20f, true)]
        [InlineData(19f, false)]
        public void TrainsStopOnlyAtTheStationsOfOpenAreas(float playerLevel, bool stops)
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("PlayerLevel", playerLevel));
            var output = run.Play("wait 24", "objects Train (1)", "wait 3", "objects Train (1)");

            var positions = Regex.Matches(output, @"Train \(1\) \((.*)\)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, positions.Length);
            Assert.Equal(stops, positions[0] == positions[1]);
            Assert.Equal(stops, positions[0] == "59.0, 0.0, 18.0");
        }
    }
}
