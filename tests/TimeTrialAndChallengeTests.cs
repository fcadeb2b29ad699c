using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Challenges;
using Assets.TimeTrials;
using Xunit;

namespace Game.Tests
{
    /// <summary>Time trials (clocks, deliveries, the grade) and the challenges of mission levels.</summary>
    public class TimeTrialAndChallengeTests
    {
        const string Character = "VincentPrefab(Clone)";

        static int Saved(HostRun run, string key) => int.Parse(Regex.Match(run.Prefs, $"\"{key}\":\\s*(\\d+)").Groups[1].Value);

        static string Shown(Driver player, string owner) => string.Join("|", player.Screen().Where(l => l.StartsWith("[" + owner + "]")).Select(l => l.Substring(owner.Length + 3)));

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

        /// <summary>
        /// A challenge's pots lead the way to the destination; completing it pays its reward (3000
        /// coins or 15000 XP a step of difficulty) on top of the mission's coins and XP.
        /// </summary>
        [Fact]
        public void AnAcceptedChallengeIsCompletedByCollectingItsPotsAndPaysItsReward()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 30), ("CoinCount", 1000));
            var player = new Driver(run, Character);
            var offer = run.Send("wait 2", "click MenuItemScript.ButtonClicked Play Game", "click CarouselUIScript.SelectButtonClicked", "wait 1");
            var difficulty = Enum.Parse<ChallengeDifficulty>(Regex.Match(offer, @"Would you like to accept this (\w+) challenge\?").Groups[1].Value);
            var accepted = run.Send("click DialogScript.OkButtonClicked");
            var pots = player.Objects("MoneyPotPrefab(Clone)").Count;

            Assert.Contains($"+ [MenuControllerScript] 0/{pots}", accepted);
            Assert.Contains("+ [MenuItemScript] ∞", accepted);
            Assert.True(player.Play(here =>
            {
                var target = player.Objects("MoneyPotPrefab(Clone)").OrderBy(p => Math.Abs(p.x - here.x) + Math.Abs(p.z - here.z))
                    .DefaultIfEmpty(player.Objects("DestinationRoadSegment(Clone)")[0]).First();
                return (target.x, target.z);
            }, s => s.Contains("[LevelCompleteDialogScript] Next"), 900));
            var complete = Shown(player, "LevelCompleteDialogScript");
            run.Send("wait 10", "click LevelCompleteDialogScript.OkButtonClicked", "wait 3", "key Escape", "click PauseMenuScript.LoadMainMenu", "click DialogScript.OkButtonClicked", "wait 1");

            var reward = Regex.Match(complete, @"You have been awarded (\d+) (coins|xp)");
            var (amount, coins) = (int.Parse(reward.Groups[1].Value), reward.Groups[2].Value == "coins");
            Assert.Contains($"{difficulty} Challenge Completed", complete);
            Assert.Equal((int)difficulty * (coins ? 3000 : 15000), amount);
            Assert.True(coins ? Saved(run, "CoinCount") > 1000 + amount : Saved(run, "PlayerXP") > amount, run.Prefs);
            Assert.Equal(1, Saved(run, "NumberOfChallengesCompleted"));
            Assert.Equal(31, Saved(run, "MissionLevel"));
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
