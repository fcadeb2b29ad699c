using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.TimeTrials;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Time trials (clocks, deliveries, the grade) and the challenges of mission levels.</summary>
    public class TimeTrialAndChallengeTests
    {
        readonly ITestOutputHelper m_Output;

        public TimeTrialAndChallengeTests(ITestOutputHelper output) => m_Output = output;

        /// <summary>
        /// A time trial driven to its first destination (MissionDriver, traffic on the right; Eve,
        /// whom no driver puts out for want of patience; a new trial when the car does not come, or
        /// reaches no clock): the delivery adds 30 s to the running clock and sets the next
        /// destination; when the time is up the trial shows the delivery, its time (500 s, 30 a
        /// delivery, 10 a clock: the car passes one on its way) and grade.
        /// </summary>
        [Fact]
        public void ATimeTrialPlayedToItsEndCountsItsDeliveryAndClocks()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("SideOfRoad", 1), ("PlayerLevel", 35f), ("NumberOfPurchasedTurns", 297), ("NumberOfPurcasedBoosts", 297), ("NumberOfPurchasedTurnArounds", 297));
            var play = new LivePlay(run, m_Output);
            (float x, float z)? destination = null;
            int before = 0, after = 0, clocks = 0;
            List<(float x, float z)> Clocks() => play.NearestFirst("ClockPickupPrefab(Clone)");
            // The car passes the nearest clock (after the delivery, should the destination lie on its way).
            (float x, float z)? Clock() => Clocks() is var left && left.Count < clocks ? null : left[0];
            // Driving goes on until the delivery and a clock are both behind the car.
            bool Driving() => after == 0 || Clocks().Count == clocks;
            for (int trial = 0; trial < 4 && Driving(); trial++)
            {
                if (trial > 0)
                {
                    play.Do("click PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked");
                    after = 0;
                }
                MissionTests.Start(play, "EvePrefab(Clone)", 9, "Time Trial");
                clocks = Clocks().Count;
                destination = play.Find("DestinationRoadSegment(Clone)");
                var driver = new MissionDriver(play, "EvePrefab(Clone)") { Via = Clock };
                for (int i = 0; i < 700 && Driving(); i++)
                {
                    if (after == 0) before = MissionTests.Timer(play.Screen());
                    driver.Play(1);
                    if (after == 0 && play.Find("DestinationRoadSegment(Clone)") != destination)
                    {
                        // The clock shows the added time once the menu is back.
                        after = MissionTests.Timer(play.Screen());
                        for (int j = 0; j < 40 && after < before + 10; j++)
                        {
                            play.Do("wait 0.5");
                            after = MissionTests.Timer(play.Screen());
                        }
                    }
                }
            }

            Assert.Equal(20, clocks);
            Assert.InRange(after, before + 30 - 6, before + 30 + 10);
            // The car drives on: a clock or a delivery on its way adds time.
            for (int i = 0; i < 10 && !play.Screen().Any(l => l.StartsWith("[TimeTrialCompleteDialogScript] ")); i++) play.Do($"wait {MissionTests.Timer(play.Screen()) + 3}");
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
            Assert.Equal("1", run.Saved("NumberOfTimeTrialsCompleted"));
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
        /// counts; the level-complete dialog pays its reward (6000 coins or 30000 XP), and the
        /// completed challenge is saved.
        /// </summary>
        [Fact]
        public void AnAcceptedChallengeIsCompletedByCollectingItsPotsAndPaysItsReward()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 3), ("SideOfRoad", 1), ("CoinCount", 1000), ("NumberOfDefaultRetrys", 21));
            var play = new LivePlay(run, m_Output);
            MissionTests.Start(play, wanted: s => s.Contains("[DialogScript] Would you like to accept this Medium challenge?"));
            play.Do("click DialogScript.OkButtonClicked");
            (float x, float z)? Pot() => play.NearestFirst("MoneyPotPrefab(Clone)").Select(p => ((float, float)?)p).FirstOrDefault();
            var driver = new MissionDriver(play, "VincentPrefab(Clone)") { Extensions = 20, Via = Pot };

            Assert.True(driver.Play(1500) == "complete", play.Transcript.ToString());
            play.Do("wait 10");
            var complete = string.Join("\n", play.Screen());
            play.Do("click LevelCompleteDialogScript.OkButtonClicked\nwait 2");
            var reward = Regex.Match(complete, @"You have been awarded (\d+) (coins|xp)");
            Assert.Contains("[LevelCompleteDialogScript] Medium Challenge Completed", complete);
            Assert.Equal(reward.Groups[2].Value == "coins" ? 6000 : 30000, int.Parse(reward.Groups[1].Value));
            // The coins: the 1000 held, the reward, a coin per 20 points of the score shown (a delivery
            // in the last second scores under 20) and 100 a level gained from level 1.
            var score = int.Parse(Regex.Match(complete, @"\] Mission \d+ Complete\n.*\] (\d+)\n").Groups[1].Value);
            var levels = (int)float.Parse(run.Saved("PlayerLevel"), CultureInfo.InvariantCulture) - 1;
            Assert.True(reward.Groups[2].Value == "coins" ? int.Parse(run.Saved("CoinCount")) == 7000 + Convert.ToInt32(score / 20f) + 100 * levels : float.Parse(run.Saved("PlayerXP"), CultureInfo.InvariantCulture) > 30000, run.Prefs);
            Assert.Equal("1", run.Saved("NumberOfChallengesCompleted"));
            Assert.Equal("4", run.Saved("MissionLevel"));
        }

        /// <summary>
        /// An accepted Easy challenge turns on the gold power-ups and places its pot; when the time
        /// runs out the failed mission tells the reward lost (3000 coins or 15000 XP a step of
        /// difficulty), and Retry ends the challenge.
        /// </summary>
        [Fact]
        public void AChallengeFailedWithItsMissionTellsTheRewardLostAndRetryEndsIt()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 3));
            var play = new LivePlay(run, m_Output);
            MissionTests.Start(play, wanted: s => s.Contains("[DialogScript] Would you like to accept this Easy challenge?"));
            play.Do("click DialogScript.OkButtonClicked");
            var pots = play.Do("objects MoneyPotPrefab(Clone)").Count(l => l.StartsWith("MoneyPotPrefab"));
            var accepted = play.Screen();
            play.Do($"wait {MissionTests.Timer(play.Screen()) + 3}");
            var failed = play.Screen();
            play.Do("click LevelFailedDialogScript.CancelButtonClicked\nwait 1");
            var retried = play.Screen();

            Assert.Equal(1, pots);
            Assert.Contains($"[MenuControllerScript] 0/{pots}", accepted);
            Assert.Contains("[MenuItemScript] ∞", accepted);
            Assert.Contains("[LevelFailedDialogScript] Easy Challenge Incompelted", failed);
            var lost = failed.Select(l => Regex.Match(l, @"You will lose out on (\d+) (coins|xp)$")).First(m => m.Success);
            Assert.Equal(lost.Groups[2].Value == "coins" ? 3000 : 15000, int.Parse(lost.Groups[1].Value));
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
