using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>First play into the tutorial, and the tutorial levels (scene 1).</summary>
    public class TutorialTests
    {
        static string[] PickTutorial(string level, params string[] commands) =>
            new[] { "wait 1", "click ScrollingMenuPanelScript.ToggleMenu", "click ScrollingMenuPanelScript.LoadTutorials", "click TurotialLevelSelectDialogScript." + level, "wait 2" }.Concat(commands).ToArray();

        static string Next(string message) => "click InformationMessageScript.HideMessage " + message;

        /// <summary>Dismissing "Welcome" keeps the tutorial for the next "Play Game"; OK starts it.</summary>
        [Fact]
        public void FirstPlayAsksWelcomeAndOkStartsTheTutorial()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "click MenuItemScript.ButtonClicked Play Game", "key Escape",
                "click MenuItemScript.ButtonClicked Play Game", "click DialogScript.OkButtonClicked", "wait 1", "objects");

            var afterEscape = output.Split("> key Escape")[1];
            Assert.Contains("- [DialogScript] Welcome", afterEscape.Split("> click DialogScript.OkButtonClicked")[0]);
            Assert.Contains("+ [DialogScript] Welcome", afterEscape);
            Assert.Matches(@"\+ \[InformationMessageScript\] Welcome to \w+\n", output.Split("> wait 1").Last());
            Assert.Contains("DestinationRoadSegment(Clone) (12.0, 0.0, 6.0)", output);
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// The first level, picked from the settings panel's list and played to its end (one car on a
        /// ring, no patience loss): OK loads the personality level.
        /// </summary>
        [Fact]
        public void ALevelPickedFromTheTutorialListPlaysToItsEndAndTheNextOneStarts()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(PickTutorial("LoadGetInCarTutorialLevel", "click InformationMessageScript.HideMessage", "wait 2",
                Next("You need to get your character to the destination by catching a lift from the passing cars"), "wait 1",
                "tap Car*Prefab(Clone)", "wait 2", Next("The blue highlight shows that this car is selected"), "wait 1",
                "click MenuItemScript.ButtonClicked Get In", "wait 130", "click DialogScript.OkButtonClicked", "wait 1"));

            Assert.Contains("+ [InformationMessageScript] Your character is now hailing the selected car and will automatically get in when it drives past", output);
            Assert.Contains("+ [DialogScript] Congratulations", output);
            Assert.Contains("+ [DialogScript] You made it to the destination", output);
            Assert.Contains("+ [InformationMessageScript] It wont always be the case that a single car will take you to the destination",
                output.Split("> click DialogScript.OkButtonClicked").Last());
            Assert.DoesNotContain("achievement unlocked: WhatTheDuck", output); // the ducks are in the city
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>After a restart of the U-turn level, hailing the turned car hides its "Get In" prompt again.</summary>
        [Fact]
        public void ARestartedUTurnLevelHidesTheGetInPromptAgain()
        {
            var steps = new[]
            {
                Next("You will find that cars are not always on your side of the road"), "wait 2",
                Next("If a car is on the opposite side of the road you will not be able to get in when it drives past"),
                "tap Car*Prefab(Clone)", "wait 2", Next("You can either chose to make the car do a 'U Turn'"),
                "click MenuItemScript.ButtonClicked U Turn", "click MenuItemScript.ButtonClicked Get In",
            };
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(PickTutorial("LoadUTurnTutorialLevel", steps.Concat(new[] { "key Escape", "click PauseMenuScript.ResetGame",
                "click DialogScript.OkButtonClicked", "wait 2" }).Concat(steps).ToArray()));

            var hailings = output.Split("> click MenuItemScript.ButtonClicked Get In").Skip(1).ToArray();
            Assert.Equal(2, hailings.Length);
            Assert.All(hailings, h => Assert.Contains("- [InformationMessageScript] Now your character and the car are on the same side of the road you can 'Get In'", h));
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// The road-intersection level's three cars start on plain road, never on one of its four
        /// T-junctions or on a piece beside one, each time the level is restarted (it then moves one or
        /// two of them beside the character; the others keep their random pieces). A car starts at the far
        /// edge of its piece, in the left lane (0.15 off the middle).
        /// </summary>
        [Fact]
        public void TheRoadIntersectionLevelsCarsStartAwayFromItsJunctions()
        {
            var restart = new[] { "key Escape", "click PauseMenuScript.ResetGame", "click DialogScript.OkButtonClicked",
                "objects CarPolicePrefab(Clone)", "objects CarAmbulencePrefab(Clone)" };
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1));
            var output = run.Play(PickTutorial("LoadRoadIntersectionTutorialLevel", Enumerable.Repeat(restart, 24).SelectMany(c => c).ToArray()));

            var junctions = new[] { (8, 3), (13, 3), (8, 9), (13, 9) };
            var starts = Regex.Matches(output, @"^Car\w+Prefab\(Clone\) \(([\d.]+), 0\.0, ([\d.]+)\)", RegexOptions.Multiline)
                .Select(m => (x: double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), z: double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)))
                .Select(p => Math.Abs(p.x - Math.Round(p.x)) < 0.3
                    ? (x: (int)Math.Round(p.x), z: (int)Math.Round(p.z - (p.x < Math.Round(p.x) ? 0.5 : -0.5)))
                    : (x: (int)Math.Round(p.x - (p.z > Math.Round(p.z) ? 0.5 : -0.5)), z: (int)Math.Round(p.z))).ToList();
            Assert.Equal(72, starts.Count);
            Assert.All(starts, s => Assert.DoesNotContain(junctions, j => Math.Abs(j.Item1 - s.x) + Math.Abs(j.Item2 - s.z) <= 1));
            Assert.DoesNotContain("Exception", output);
        }
    }
}
