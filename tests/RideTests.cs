using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Trains, helicopters, the points of interest, the park and the ducks.</summary>
    public class RideTests
    {
        readonly ITestOutputHelper m_Output;

        public RideTests(ITestOutputHelper output) => m_Output = output;

        static readonly string[] s_StartMission = { "wait 2", "click MenuItemScript.ButtonClicked Play Game", "wait 1", "click CarouselUIScript.SelectButtonClicked", "wait 2" };
        static readonly string[] s_QuitToMainMenu = { "key Escape", "click PauseMenuScript.LoadMainMenu", "click DialogScript.OkButtonClicked" };

        static string[] Commands(params string[] commands) => s_StartMission.Concat(commands).Concat(s_QuitToMainMenu).ToArray();

        /// <summary>
        /// Eve (level 35: every area open, and she never tries a driver's patience) rides a car to
        /// one of CELLS of a road running down (x) past a station or helipad on its left, and gets
        /// out there beside it: its "Enter" shows.
        /// </summary>
        LivePlay GetOutAt(HostRun run, params (int, int)[] cells)
        {
            run.Profile(("HasPlayedBefore", 1), ("PlayerLevel", 35f), ("MissionLevel", 40), ("SideOfRoad", 1), ("NumberOfPurchasedTurnArounds", 20), ("NumberOfPurchasedTurns", 200), ("NumberOfPurcasedBoosts", 900), ("NumberOfDefaultRetrys", 20));
            var play = new LivePlay(run, m_Output);
            // A destination near the character (2:30) or the stop could end the mission on the way: another mission then.
            MissionTests.Start(play, "EvePrefab(Clone)", 9, wanted: s => MissionTests.Timer(s) > 150
                && Destination(play) is var d && !cells.Any(c => Math.Abs(c.Item1 - d.x) + Math.Abs(c.Item2 - d.z) < 7));
            // Should no car come (or the way be lost) in ten extensions, the mission is retried once.
            var result = "";
            for (int attempt = 0; attempt < 2 && result != "out"; attempt++)
            {
                if (attempt > 0) play.Do("click LevelFailedDialogScript.CancelButtonClicked\nwait 1");
                result = new MissionDriver(play, "EvePrefab(Clone)") { StopCells = cells, StopWay = (0, -1), Extensions = 9 }.Play(1000);
            }
            Assert.True(result == "out", play.Transcript.ToString());
            Until(play, "[MenuItemScript] Enter");
            return play;
        }

        static (int x, int z) Destination(LivePlay play) => MissionDriver.Cell(play.Find("DestinationRoadSegment(Clone)").Value);

        /// <summary>Waits until TEXT is on screen (or, not SHOWN, gone); should the mission's time run out meanwhile, extends it.</summary>
        static void Until(LivePlay play, string text, bool shown = true)
        {
            for (int i = 0; i < 120 && play.Screen().Contains(text) != shown; i++)
                if (!play.Extend()) play.Do("wait 1");
            Assert.True(play.Screen().Contains(text) == shown, $"{text} {(shown ? "shown" : "gone")}\n{play.Transcript}");
        }

        [Fact]
        public void ATrainRideFromStation1ToTheOldTownTakesTheMissionsTicketAndIsCounted()
        {
            using var run = new HostRun();
            var play = GetOutAt(run, (11, 14), (11, 15));
            play.Do("click MenuItemScript.ButtonClicked Enter");
            Until(play, "[MenuItemScript] Get In");
            // The doors stay open 10 s: past them, Get Out shows at the next station.
            play.Do("click MenuItemScript.ButtonClicked Get In\nwait 12");
            Until(play, "[MenuItemScript] Get Out");
            play.Do("click MenuItemScript.ButtonClicked Get Out");
            Until(play, "[MenuItemScript] Leave");
            play.Do("click MenuItemScript.ButtonClicked Leave");
            Until(play, "[MenuItemScript] Enter");
            var at = play.Find("EvePrefab(Clone)");
            play.Do("click MenuItemScript.ButtonClicked Enter");
            var refused = play.Screen();
            play.Do(string.Join("\n", s_QuitToMainMenu));

            Assert.Equal((57, 16), MissionDriver.Cell(at.Value));
            Assert.Contains("[DialogScript] You have run out of Train Tickets. You can get more from the store", refused);
            Assert.Equal(("1", "1"), (run.Saved("NumberOfTrainsEntered"), run.Saved("NumberOfTrainTicketsUsed")));
        }

        /// <summary>The park pad (4) is the only way into the park.</summary>
        [Fact]
        public void AHelicopterFlightFromPad1LandsAtTheParkWhereTheCharacterWalksAround()
        {
            using var run = new HostRun();
            var play = GetOutAt(run, (15, -18));
            play.Do("click MenuItemScript.ButtonClicked Enter");
            Until(play, "[MenuItemScript] Get In");
            play.Do("click MenuItemScript.ButtonClicked Get In");
            Until(play, "[HelipadSelectionDialogScript] Select Destination");
            play.Do("set HelipadSelectionDialogScript.SetDestination 4");
            Until(play, "[MenuItemScript] Leave");
            // The destination dialog is closed: Escape pauses the game.
            play.Do("key Escape\nwait 0.1");
            var paused = MissionTests.Timer(play.Screen());
            play.Do("wait 3");
            Assert.Equal(paused, MissionTests.Timer(play.Screen()));
            play.Do("key Escape");
            play.Do("click MenuItemScript.ButtonClicked Leave");
            Until(play, "[MenuItemScript] Walk");
            play.Do("click MenuItemScript.ButtonClicked Walk");
            Until(play, "[MenuItemScript] Walk", false);
            Until(play, "[MenuItemScript] Walk");
            play.Do(string.Join("\n", s_QuitToMainMenu));

            Assert.Equal(("1", "1"), (run.Saved("NumberOfHelicoptersEntered"), run.Saved("HasWalkedAroundPark")));
        }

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
            Assert.Equal("1", run.Saved("HasVisitedPOI3"));
            Assert.Equal("1", run.Saved("NumberOfPOIVisited"));
            Assert.True(int.Parse(run.Saved("NumberOfDucksSelected")) > 0);
        }

        /// <summary>A duck counts once when found, however long its quote shows or often it is tapped.</summary>
        [Fact]
        public void TwoDucksTappedAgainAndAgainCountAsTwo()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(Commands("tap PipDuck", "wait 1", "tap BramDuck", "wait 1", "tap PipDuck", "wait 1"));

            Assert.Contains("+ [-] What Did The Duck Say When He Dropped The Dishes? ...I hope I didn't quack any", output);
            Assert.Equal("2", run.Saved("NumberOfDucksSelected"));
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
