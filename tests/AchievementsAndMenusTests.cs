/*
 * Drives the game end to end and checks what it prints. Each test starts a fresh HostRun (its own
 * process and prefs file), may seed a saved profile, plays a script of commands, and matches the
 * whole output with substrings and regular expressions. The tests rely on the shapes of the lines
 * the host prints: "> command" echoes each command, "+ [Owner] text" is text that changed on
 * screen, "log: " lines are the game's log, and two-space indented lines belong to a `screen`
 * listing. Achievements are read from the log prefix below, and the mission timer from `screen`
 * listings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Achievements, credits, sign-up, profile links, what's new, pause and quit, weather and time.</summary>
    public class AchievementsAndMenusTests
    {
        /// <summary>
        /// The log line the game prints when an achievement unlocks; each test appends an
        /// achievement's name to it.
        /// </summary>
        const string Unlocked = "log: Steam: achievement unlocked: ";

        [Fact]
        public void ReadingTheCreditsUnlocksAppreciationAndTheDialogListsAllFifty()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowScrollView",
                "click DialogScript.OkButtonClicked Credits", "click ScrollingMenuPanelScript.ShowAchievements", "screen");

            Assert.Contains(Unlocked + "Appreciation", output);
            Assert.DoesNotContain(Unlocked + "Rookie", output);
            // Each achievement card prints one "+ [AchievementPrefabUIScript] Name - (points)"
            // line, so 50 matches means the dialog built fifty cards.
            Assert.Equal(50, Regex.Matches(output, @"\+ \[AchievementPrefabUIScript\] .+ - \(\d+\)").Count);
            Assert.Contains("+ [AchievementPrefabUIScript] Appreciation - (20)", output);
            // A card's lines: its title, its description, its background's colour.
            Assert.Matches(@"\] Appreciation - \(20\)\n.*\n.*\] BackgroundImage: green\n", output);
            Assert.Matches(@"\] Rookie - \(\d+\)\n.*\n.*\] BackgroundImage: grey\n", output);
        }

        [Theory]
        [InlineData("MissionLevel=10 NumberOfMissionsCompleted=1", "Rookie", "TourGuide")] // mission 10 under way, 1 done
        [InlineData("NumberOfMissionsCompleted=10", "TourGuide", "")]
        [InlineData("PlayerLevel=15.0", "BridgeOverTroubledWater", "OldButNew")] // the south city opens at 15
        [InlineData("PlayerLevel=20.0", "OldButNew", "")] // the old town opens at 20
        [InlineData("HasCompleteLevelInBackOfPoliceCar=1", "SitInTheBack", "Perfection")] // a mission completed in a police car
        public void AnAchievementUnlocksWhenWhatItSaysHolds(string profile, string unlocked, string locked)
        {
            using var run = new HostRun();
            // Each "key=value" pair becomes a tuple. A value with a dot is parsed as a float with
            // the invariant culture and any other as an int, so "PlayerLevel=15.0" gives
            // ("PlayerLevel", 15f) and "MissionLevel=10" gives ("MissionLevel", 10).
            // HostRun.Profile files each value under Ints or Floats by its runtime type, and the
            // object cast gives both branches one type. HasPlayedBefore=1 is always added.
            run.Profile(profile.Split(' ').Select(p => p.Split('='))
                .Select(p => (p[0], p[1].Contains('.') ? (object)float.Parse(p[1], CultureInfo.InvariantCulture) : int.Parse(p[1])))
                .Append(("HasPlayedBefore", 1)).ToArray());
            var output = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowScrollView");

            // The trailing newline stops a name from matching a longer name that begins with it.
            // An empty list of names splits to nothing, so no check runs.
            foreach (var name in unlocked.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.Contains(Unlocked + name + "\n", output);
            foreach (var name in locked.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.DoesNotContain(Unlocked + name + "\n", output);
        }

        [Fact]
        public void CreditsSignUpProfileLinksAndTheThreePagesOfWhatsNew()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowScrollView", "click ScrollingMenuPanelScript.ShowSignUp",
                "click SignUpDialogScript.SignUpButtonClicked", "click ProfileMenuScript.ShowOtherGames", "click ProfileMenuScript.ShowTwitter",
                "click ProfileMenuScript.ShowFacebook", "click ProfileMenuScript.ShowWebsite", "click WhatsNewButtonScript.ShowWhatsNew",
                "wait 1.5", "click WhatsNewMessageScript.HideMessage", "wait 1.5", "click WhatsNewMessageScript.HideMessage");

            Assert.Contains("+ [DialogScript] Credits", output);
            Assert.Contains(" / Developed by / ", output);
            Assert.Contains("+ [SignUpDialogScript] Free Book", output);
            // Sign-up and the four profile links each log one OpenURL, five in all.
            Assert.Equal(5, Regex.Matches(output, "log: OpenURL: http").Count);
            // Splitting on the echoed "> " prompt gives one piece per command, each beginning with
            // that command. Only the ShowWhatsNew click and the two HideMessage clicks start with
            // "click Whats", so each page title is read from the click that brought it up, in
            // order.
            var pages = output.Split("\n> ").Where(s => s.StartsWith("click Whats")).ToArray();
            Assert.Equal(new[] { "Day/Night Cycle", "Character Selection", "New UI" },
                pages.Select(p => Regex.Match(p, @"\+ \[WhatsNewMessageScript\] (.+)").Groups[1].Value.Trim()));
        }

        /// <summary>The mission timer's seconds as each `screen` showed them.</summary>
        static int[] Timers(string output) => Regex.Matches(output, @"^  \[MenuControllerScript\] (\d+):(\d\d)$", RegexOptions.Multiline)
            .Select(m => int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value)).ToArray();

        /// <summary>
        /// Goes from the main menu into a mission: Play Game, then the carousel's select, with a
        /// second's wait before and after each click.
        /// </summary>
        static readonly string[] StartMission = { "wait 1", "click MenuItemScript.ButtonClicked Play Game", "wait 1", "click CarouselUIScript.SelectButtonClicked", "wait 1" };

        [Fact]
        public void PauseStopsTheTimerRestartAndQuitToTheMainMenu()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(StartMission.Concat(new[] { "wait 3", "key Escape", "screen", "wait 3", "screen", "button StartButton", "wait 3", "screen",
                "button B", "click PauseMenuScript.ResetGame", "click DialogScript.OkButtonClicked Restart Mission", "wait 1", "screen",
                "button BackButton", "click PauseMenuScript.LoadMainMenu", "click DialogScript.OkButtonClicked Quit Game", "wait 2" }).ToArray());

            // One value per `screen`, in seconds ("1:05" gives 65). The four values are taken
            // after pausing, after three paused seconds, after three running seconds, and after
            // the restart.
            var timers = Timers(output);
            Assert.Equal(timers[0], timers[1]);
            // The timer counts down, so a timer that is running again reads lower.
            Assert.True(timers[2] < timers[1], "the timer runs again");
            Assert.True(timers[3] > timers[0], "the restarted mission has its full time again, running");
            // Only the text after the quit confirmation is searched, so the Play Game item found
            // there is the main menu shown again, not the one at the start.
            Assert.Contains("+ [MenuItemScript] Play Game", output.Split("> click DialogScript.OkButtonClicked Quit Game")[1]);
            Assert.Contains("\"MissionLevel\"", run.Prefs);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void UnpluggingTheControllerPausesUntilTheDialogIsClosed()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(StartMission.Concat(new[] { "gamepad on", "wait 1", "gamepad off", "screen", "wait 2", "screen",
                "click DialogScript.OkButtonClicked Controller disconnected", "wait 2", "screen" }).ToArray());

            Assert.Contains("+ [DialogScript] Controller disconnected", output);
            var timers = Timers(output);
            // The first two listings, two seconds apart, match while the disconnect dialog is up.
            // After the dialog is closed the timer moves again.
            Assert.Equal(timers[0], timers[1]);
            Assert.NotEqual(timers[1], timers[2]);
        }

        /// <summary>
        /// A controller unplugged at the start menu pauses the game under its dialog (the shop's items are
        /// where the menu first reads the controller); closing the dialog returns to the start menu, whose
        /// what's new button and side panel work again.
        /// </summary>
        [Fact]
        public void TheStartMenuButtonsComeBackAfterTheControllerDialog()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play("wait 1", "gamepad on", "click ScrollingMenuPanelScript.ShowStore", "wait 1", "click ShopItemScript.ItemButtonClicked",
                "click ShopScript.CloseShopWindow", "wait 1", "gamepad off", "wait 1", "click DialogScript.OkButtonClicked Controller disconnected", "wait 1",
                "click WhatsNewButtonScript.ShowWhatsNew", "click ScrollingMenuPanelScript.ShowScrollView");

            // The what's new and scroll view clicks come only after the controller dialog is
            // closed, so their texts show that those buttons respond again.
            Assert.Contains("+ [DialogScript] Controller disconnected", output);
            Assert.Contains("+ [WhatsNewMessageScript] Day/Night Cycle", output);
            Assert.Contains("+ [DialogScript] Credits", output);
        }

        /// <summary>A menu button that is not highlighted is grey, not white like the screen behind it.</summary>
        [Fact]
        public void MenuButtonsThatAreNotHighlightedAreGrey()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "screen");

            // The two-space indent matches a line of the `screen` listing rather than a change
            // line.
            Assert.Contains("  [MenuItemScript] Button: grey", output);
        }

        [Fact]
        public void TheWeatherCyclesThroughThePresets()
        {
            using var run = new HostRun();
            var output = run.Play("wait 10");

            // A weather name runs up to a bracket or the line's end. At least three distinct names
            // must appear in ten seconds, and the failure message lists them.
            var weathers = Regex.Matches(output, "Enviro: the weather changes to ([^(\n]+)").Select(m => m.Groups[1].Value.Trim()).Distinct();
            Assert.True(weathers.Count() >= 3, string.Join(", ", weathers));
        }

        [Theory]
        [InlineData("click MainLevelScript.SwitchToSimulated", true)] // a day and a night take half a minute each
        [InlineData("click MainLevelScript.SwitchToNone", false)] // the clock stops at noon
        public void PlayAtMidnightIsRecordedWhenGameTimeReachesIt(string mode, bool midnight)
        {
            using var run = new HostRun();
            // Both cases first switch to the simulated clock and then apply MODE. The 31-second
            // wait is just over the half minute the inline note gives a day or a night.
            var output = run.Play("wait 1", "click MainLevelScript.SwitchToSimulated", mode, "wait 31", "click ScrollingMenuPanelScript.ShowScrollView");

            // Equal checks both ways: the achievement unlocks with the running clock and stays
            // locked with the stopped one.
            Assert.Equal(midnight, output.Contains(Unlocked + "BurningTheMidnightOil"));
        }
    }
}
