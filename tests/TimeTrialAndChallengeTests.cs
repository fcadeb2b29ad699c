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
        static int Saved(HostRun run, string key) => int.Parse(Regex.Match(run.Prefs, $"\"{key}\":\\s*(\\d+)").Groups[1].Value);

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
