using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Challenges;
using Assets.TimeTrials;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Time trials (clocks, deliveries, the grade) and the challenges of mission levels.</summary>
    public class TimeTrialAndChallengeTests
    {
        static int Saved(HostRun run, string key) => int.Parse(Regex.Match(run.Prefs, $"\"{key}\":\\s*(\\d+)").Groups[1].Value);

        readonly ITestOutputHelper m_Output;

        public TimeTrialAndChallengeTests(ITestOutputHelper output) => m_Output = output;

        /// <summary>
        /// A time trial driven to its first destination (MissionDriver, traffic on the right; Eve,
        /// whom no driver puts out for want of patience; a new trial when the car does not come):
        /// the delivery adds 30 s to the running clock and sets the next destination; when the time
        /// is up the trial shows the delivery, its time (500 s, 30 a delivery, 10 a clock: the car
        /// passes one on its way) and grade.
        /// </summary>
        [Fact]
        public void ATimeTrialPlayedToItsEndCountsItsDeliveryAndClocks()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("SideOfRoad", 1), ("PlayerLevel", 35f), ("NumberOfPurchasedTurns", 297), ("NumberOfPurcasedBoosts", 297), ("NumberOfPurchasedTurnArounds", 297));
            var play = new LivePlay(run, m_Output);
            var corners = play.Do("wait 1\nobjects RoadCornerPrefab(Clone)").Where(l => l.StartsWith("RoadCorner")).Select(l => MissionDriver.Cell(LivePlay.Pos(l))).ToList();
            (float x, float z)? destination = null;
            int before = 0, after = 0, clocks = 0;
            List<(float x, float z)> Clocks() => play.Do("objects ClockPickupPrefab(Clone)").Where(l => l.StartsWith("ClockPickupPrefab")).Select(LivePlay.Pos).ToList();
            // The car passes the nearest clock (after the delivery, should the destination lie on its way).
            (float x, float z)? Clock()
            {
                var left = Clocks();
                var car = play.Find("Main Camera").Value;
                return left.Count < clocks ? null : left.OrderBy(p => Math.Abs(p.x - car.x) + Math.Abs(p.z - car.z)).First();
            }
            for (int trial = 0; trial < 4 && after == 0; trial++)
            {
                do play.Do("click PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked\nwait 1\nclick MenuItemScript.ButtonClicked Time Trial\nclick CarouselUIScript.PreviousButtonClicked\nclick CarouselUIScript.SelectButtonClicked");
                while (corners.Contains(MissionDriver.Cell(play.Find("EvePrefab(Clone)").Value)));
                clocks = Clocks().Count;
                destination = play.Find("DestinationRoadSegment(Clone)");
                var driver = new MissionDriver(play, "EvePrefab(Clone)") { Via = Clock };
                for (int i = 0; i < 700 && (after == 0 || Clocks().Count == clocks); i++)
                {
                    if (after == 0) before = MissionTests.Timer(play.Screen());
                    driver.Play(1);
                    if (after == 0 && play.Find("DestinationRoadSegment(Clone)") != destination) after = MissionTests.Timer(play.Screen());
                }
            }

            Assert.Equal(20, clocks);
            Assert.InRange(after, before + 30 - 6, before + 30 + 10);
            play.Do($"wait {MissionTests.Timer(play.Screen()) + 3}");
            var result = play.Screen().Where(l => l.StartsWith("[TimeTrialCompleteDialogScript] ")).Select(l => l.Split("] ")[1]).ToList();
            var (deliveries, time) = (int.Parse(result[0]), int.Parse(result[1]));
            Assert.True(deliveries >= 1 && time >= 500 + 30 * deliveries + 10 && (time - 500 - 30 * deliveries) % 10 == 0, string.Join(" ", result));
            Assert.Equal("F", result[2]);
        }

        [Fact]
        public void EndTimeTrialFromThePauseMenuShowsTheGradeSavesTheCountAndANewTrialStarts()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play("wait 2", "click MenuItemScript.ButtonClicked Time Trial", "click CarouselUIScript.SelectButtonClicked", "wait 3",
                "key Escape", "click PauseMenuScript.ResetGame", "click DialogScript.OkButtonClicked", "wait 2",
                "click TimeTrialCompleteDialogScript.OkButtonClicked", "wait 3", "key Escape", "click PauseMenuScript.LoadMainMenu", "click DialogScript.OkButtonClicked", "wait 1");

            Assert.Contains("+ [DialogScript] End Time Trial", output);
            Assert.Matches(@"\+ \[TimeTrialCompleteDialogScript\] 0\n\+ \[TimeTrialCompleteDialogScript\] 500\n\+ \[TimeTrialCompleteDialogScript\] F\n", output);
            Assert.Matches(@"\+ \[MenuControllerScript\] 8:[01]\d", output.Split("> click TimeTrialCompleteDialogScript.OkButtonClicked")[1]);
            Assert.Contains("+ [MenuItemScript] Time Trial", output.Split("> click PauseMenuScript.LoadMainMenu")[1]);
            Assert.Equal(1, Saved(run, "NumberOfTimeTrialsCompleted"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ADeclinedChallengePlacesNoPotsAndKeepsThePowerUpsCounted()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 3));
            var output = run.Play("wait 2", "click MenuItemScript.ButtonClicked Play Game", "click CarouselUIScript.SelectButtonClicked", "wait 1",
                "click DialogScript.CancelButtonClicked", "wait 1", "objects MoneyPotPrefab(Clone)", "screen");

            Assert.Matches(@"\+ \[DialogScript\] Would you like to accept this \w+ challenge\?", output);
            Assert.Contains("- [DialogScript] Challenge", output);
            Assert.DoesNotContain("MoneyPotPrefab(Clone) (", output);
            Assert.DoesNotContain("∞", output);
            Assert.DoesNotMatch(@"\[MenuControllerScript\] \d+/\d+", output);
            Assert.Contains("  [MenuItemScript] Boost\n  [MenuItemScript] 3", output);
        }

        /// <summary>
        /// A Medium challenge (offered again from the main menu until it is, with Vincent off a
        /// corner), accepted: its two pots are driven past (MissionDriver) before the destination
        /// counts; the level-complete dialog pays its reward (3000 coins or 15000 XP), and the
        /// completed challenge is saved.
        /// </summary>
        [Fact]
        public void AnAcceptedChallengeIsCompletedByCollectingItsPotsAndPaysItsReward()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 3), ("SideOfRoad", 1), ("CoinCount", 1000), ("NumberOfDefaultRetrys", 21));
            var play = new LivePlay(run, m_Output);
            var corners = play.Do("wait 1\nobjects RoadCornerPrefab(Clone)").Where(l => l.StartsWith("RoadCorner")).Select(l => MissionDriver.Cell(LivePlay.Pos(l))).ToList();
            play.Do("click MenuItemScript.ButtonClicked Play Game\nclick CarouselUIScript.SelectButtonClicked\nwait 1");
            for (int i = 0; i < 30 && (!play.Screen().Contains("[DialogScript] Would you like to accept this Medium challenge?") || corners.Contains(MissionDriver.Cell(play.Find("VincentPrefab(Clone)").Value))); i++)
                play.Do("click DialogScript.CancelButtonClicked\nclick PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked\nwait 1\nclick MenuItemScript.ButtonClicked Play Game\nclick CarouselUIScript.SelectButtonClicked\nwait 1");
            play.Do("click DialogScript.OkButtonClicked");
            (float x, float z)? Pot()
            {
                var car = play.Find("Main Camera").Value;
                return play.Do("objects MoneyPotPrefab(Clone)").Where(l => l.StartsWith("MoneyPotPrefab")).Select(LivePlay.Pos)
                    .OrderBy(p => Math.Abs(p.x - car.x) + Math.Abs(p.z - car.z)).Select(p => ((float, float)?)p).FirstOrDefault();
            }
            var driver = new MissionDriver(play, "VincentPrefab(Clone)") { Extensions = 20, Via = Pot };

            Assert.True(driver.Play(1500) == "complete", play.Transcript.ToString());
            play.Do("wait 10");
            var complete = string.Join("\n", play.Screen());
            play.Do("click LevelCompleteDialogScript.OkButtonClicked\nwait 2");
            var reward = Regex.Match(complete, @"You have been awarded (\d+) (coins|xp)");
            Assert.Contains("[LevelCompleteDialogScript] Medium Challenge Completed", complete);
            Assert.Equal(reward.Groups[2].Value == "coins" ? 3000 : 15000, int.Parse(reward.Groups[1].Value));
            Assert.True(reward.Groups[2].Value == "coins" ? Saved(run, "CoinCount") > 4000 : Saved(run, "PlayerXP") > 15000, run.Prefs);
            Assert.Equal(1, Saved(run, "NumberOfChallengesCompleted"));
            Assert.Equal(4, Saved(run, "MissionLevel"));
        }

        /// <summary>
        /// An accepted challenge turns on the gold power-ups and places its pots; when the time runs
        /// out the failed mission tells the reward lost (3000 coins or 15000 XP a step of difficulty
        /// above Easy), and Retry ends the challenge.
        /// </summary>
        [Fact]
        public void AChallengeFailedWithItsMissionTellsTheRewardLostAndRetryEndsIt()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 3));
            var play = new LivePlay(run, m_Output);
            play.Do("wait 2\nclick MenuItemScript.ButtonClicked Play Game\nclick CarouselUIScript.SelectButtonClicked\nwait 1");
            var difficulty = Enum.Parse<ChallengeDifficulty>(play.Screen().Select(l => Regex.Match(l, @"accept this (\w+) challenge")).First(m => m.Success).Groups[1].Value);
            play.Do("click DialogScript.OkButtonClicked");
            var pots = play.Do("objects MoneyPotPrefab(Clone)").Count(l => l.StartsWith("MoneyPotPrefab"));
            var accepted = play.Screen();
            play.Do($"wait {MissionTests.Timer(play.Screen()) + 3}");
            var failed = play.Screen();
            play.Do("click LevelFailedDialogScript.CancelButtonClicked\nwait 1");
            var retried = play.Screen();

            Assert.Equal((int)difficulty + 1, pots);
            Assert.Contains($"[MenuControllerScript] 0/{pots}", accepted);
            Assert.Contains("[MenuItemScript] ∞", accepted);
            Assert.Contains($"[LevelFailedDialogScript] {difficulty} Challenge Incompelted", failed);
            var lost = failed.Select(l => Regex.Match(l, @"You will lose out on (\d+) (coins|xp)$")).First(m => m.Success);
            Assert.Equal((int)difficulty * (lost.Groups[2].Value == "coins" ? 3000 : 15000), int.Parse(lost.Groups[1].Value));
            Assert.DoesNotContain(retried, l => Regex.IsMatch(l, @"^\[MenuControllerScript\] \d+/\d+$") || l.EndsWith("∞"));
            Assert.Empty(play.Do("objects MoneyPotPrefab(Clone)").Where(l => l.StartsWith("MoneyPotPrefab")));
        }

        [Theory]
        [InlineData(2, TimeTrialGrade.F)]
        [InlineData(3, TimeTrialGrade.C)]
        [InlineData(4, TimeTrialGrade.C)]
        [InlineData(5, TimeTrialGrade.B)]
        [InlineData(9, TimeTrialGrade.B)]
        [InlineData(10, TimeTrialGrade.A)]
        public void TheGradeStepsUpAtThreeFiveAndTenDeliveries(int deliveries, TimeTrialGrade grade)
        {
            var trial = new TimeTrialManager();
            for (int i = 0; i < deliveries; i++) trial.CharacterDelievered();

            Assert.Equal(grade, trial.TimeTrialGrade);
        }
    }
}
