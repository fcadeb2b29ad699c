/*
 * Checks the start of the game through HostRun output: the main menu, object listings of the built
 * city taken before and after a wait, and quitting from the start menu. Cars keeps only the
 * ambulance and police car lines of a listing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsWithTheMainMenuAndABuiltCityWhoseCarsMove()
        {
            using var run = new HostRun();
            var output = run.Play("objects", "wait 3", "objects", "screen");

            Assert.Contains("+ [MenuItemScript] Play Game", output);
            Assert.Contains("+ [MenuItemScript] Time Trial", output);
            Assert.DoesNotContain("Exception", output);
            // Each listing runs from an "objects" echo up to the next "> " command, so later
            // screen output is left out.
            var listings = Regex.Split(output, "> objects").Skip(1).Select(l => l.Split("> ")[0]).ToArray();
            var carsBefore = Cars(listings[0]);
            var carsAfter = Cars(listings[1]);
            Assert.Equal(80 + 2 * 28, carsBefore.Length);
            // A listing line carries the car's position, so a moved car gives a line absent from
            // the first listing. More than half of 136, that is at least 69 lines, must be new.
            Assert.True(carsAfter.Except(carsBefore).Count() > carsBefore.Length / 2, "most cars moved");
            Assert.Contains("[TollBoothScript] Reach player level 15 to open", output);
            Assert.Contains("[TollBoothScript] Reach player level 20 to open", output);
            Assert.Contains("PipDuck", listings[0]);
            Assert.Contains("Statue5", listings[0]);
        }

        /// <summary>The park's trees (its "J" cells) stand in the park, z -24 to 0, not among the main city's houses.</summary>
        [Fact]
        public void TheParksTreesStandInThePark()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "objects");

            // Group 2 captures the third coordinate of each tree's position.
            var trees = Regex.Matches(output, @"\n(Alder|Sycamore|ScotsPineA)Prefab\(Clone\) \([-\d.]+, [-\d.]+, ([-\d.]+)\)")
                .Select(m => float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.NotEmpty(trees);
            Assert.All(trees, z => Assert.InRange(z, -24f, 0f));
        }

        static string[] Cars(string listing) =>
            listing.Split('\n').Where(l => Regex.IsMatch(l, @"^Car(Ambulence|Police)Prefab\(Clone\) ")).ToArray();

        [Fact]
        public void EscapeAtTheStartMenuAsksToExitAndYesQuits()
        {
            using var run = new HostRun();
            var output = run.Play("wait 1", "key Escape", "click DialogScript.OkButtonClicked", "screen");

            Assert.Contains("+ [DialogScript] Exit game", output);
            Assert.EndsWith("The game quit.", output.Trim());
            // Quitting ends the run, so the later screen command is never echoed.
            Assert.DoesNotContain("> screen", output);
        }
    }
}
