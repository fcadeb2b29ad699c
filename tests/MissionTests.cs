using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Character selection, a mission to its destination or out of time, death, power-ups and the camera.</summary>
    public class MissionTests
    {
        readonly ITestOutputHelper m_Output;

        public MissionTests(ITestOutputHelper output) => m_Output = output;

        /// <summary>A returning player on level 5 (traffic on the right, as MissionDriver expects), and MORE.</summary>
        static (string, object)[] Returning(params (string, object)[] more) =>
            new (string, object)[] { ("HasPlayedBefore", 1), ("CoinCount", 5000), ("MissionLevel", 1), ("SideOfRoad", 1), ("PlayerLevel", 5f) }
                .Where(v => !more.Any(m => m.Item1 == v.Item1)).Concat(more).ToArray();

        static readonly string[] s_Start = { "wait 1", "click MenuItemScript.ButtonClicked Play Game", "click CarouselUIScript.SelectButtonClicked" };

        /// <summary>
        /// Plays Game (or MENU) with the character NEXT clicks on from the first; again from the main
        /// menu while the character starts on a corner, where it stands across two roads (the players
        /// here hail cars on a straight road), or while the screen a second on is not one WANTED (a
        /// challenge of a difficulty, declined), up to 60 times: at mission 3 most destinations are
        /// near, and only a farther one can be offered a Medium challenge.
        /// </summary>
        internal static void Start(LivePlay play, string model = "VincentPrefab(Clone)", int next = 0, string menu = "Play Game", Func<List<string>, bool> wanted = null)
        {
            play.Do("wait 1");
            var corners = play.Do("objects RoadCornerPrefab(Clone)").Where(l => l.StartsWith("RoadCorner")).Select(l => MissionDriver.Cell(LivePlay.Pos(l))).ToList();
            for (int i = 0; i < 60; i++)
            {
                play.Do("click MenuItemScript.ButtonClicked " + menu);
                for (int j = 0; j < next; j++) play.Do("click CarouselUIScript.NextButtonClicked");
                play.Do("click CarouselUIScript.SelectButtonClicked");
                if (wanted != null) play.Do("wait 1");
                var screen = wanted == null ? null : play.Screen();
                if (!corners.Contains(MissionDriver.Cell(play.Find(model).Value)) && (wanted == null || wanted(screen))) return;
                if (screen?.Contains("[DialogScript] Challenge") == true) play.Do("click DialogScript.CancelButtonClicked");
                play.Do("click PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked\nwait 1");
            }
        }

        /// <summary>The seconds the mission timer shows ("2:30", "30").</summary>
        internal static int Timer(IEnumerable<string> screen)
        {
            var m = screen.Select(l => Regex.Match(l, @"^\[MenuControllerScript\] (?:(\d+):)?(\d\d)$")).First(x => x.Success);
            return (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) * 60 : 0) + int.Parse(m.Groups[2].Value);
        }

        /// <summary>What the Nth (from 1) COMMAND in a HostRun.Play output printed.</summary>
        static string After(string output, string command, int nth = 1) => output.Replace("\r", "").Split("> " + command + "\n")[nth].Split("\n> ")[0];

        /// <summary>The stock a power-up's button shows under its name.</summary>
        static string Stock(List<string> screen, string item) => screen[screen.IndexOf("[MenuItemScript] " + item) + 1].Split("] ")[1];

        /// <summary>
        /// Clicks ITEM until its stock shows one less (the car may not be able to do it yet); an item
        /// that shows another name while it acts (Boosting) is waited for.
        /// </summary>
        static void UseOnce(LivePlay play, string item)
        {
            var before = Stock(play.Screen(), item);
            for (int i = 0; i < 100; i++)
            {
                play.Do($"click MenuItemScript.ButtonClicked {item}\nwait 0.3");
                for (int j = 0; j < 20 && !play.Screen().Contains("[MenuItemScript] " + item); j++) play.Do("wait 0.3");
                if (Stock(play.Screen(), item) != before) break;
            }
            Assert.True(Stock(play.Screen(), item) == (int.Parse(before) - 1).ToString(), $"{item} spent once\n{play.Transcript}");
        }

        static List<(float x, float z)> Cars(LivePlay play) =>
            play.Do("objects").Where(l => l.StartsWith("CarAmbulencePrefab(Clone)") || l.StartsWith("CarPolicePrefab(Clone)")).Select(LivePlay.Pos).ToList();

        /// <summary>
        /// Crosses the road (in 2.7 s) once every car near the character has passed it on its road
        /// (a car covers 1 in that time, and is 1 long), or stands still 2 away (held up at a
        /// junction), with time left for it: the time that runs out first is extended.
        /// </summary>
        static void CrossSafely(LivePlay play, string model)
        {
            var at = play.Find(model).Value;
            var way = MissionDriver.Facing(at).Value;
            bool Gone((float x, float z) c) => MissionDriver.Lane(c) is { } h && Math.Abs((c.x - at.x) * way.z) + Math.Abs((c.z - at.z) * way.x) < 0.5f
                && (at.x - c.x) * h.x + (at.z - c.z) * h.z < -0.9f;
            var before = new List<(float x, float z)>();
            bool Coming()
            {
                var now = Cars(play);
                var coming = now.Any(c => Math.Abs(c.x - at.x) + Math.Abs(c.z - at.z) < (before.Contains(c) ? 2f : 2.5f) && !Gone(c));
                before = now;
                return coming;
            }
            for (int i = 0; i < 600 && (play.Extend() || Timer(play.Screen()) < 6 || Coming()); i++) play.Do("wait 0.2");
            play.Do("click MenuItemScript.ButtonClicked Cross Road\nwait 3");
        }

        [Fact]
        public void PlayGameOpensTheCarouselThatRefusesALockedCharacterAndPlaysTheChosenOne()
        {
            using var run = new HostRun();
            run.Profile(Returning());
            var output = run.Play("wait 1", "click MenuItemScript.ButtonClicked Play Game",
                "click CarouselUIScript.PreviousButtonClicked", "click CarouselUIScript.SelectButtonClicked", "screen",
                "click CarouselUIScript.NextButtonClicked", "click CarouselUIScript.NextButtonClicked", "click CarouselUIScript.NextButtonClicked",
                "click CarouselUIScript.NextButtonClicked", "click CarouselUIScript.SelectButtonClicked", "wait 1", "objects ZoePrefab(Clone)", "screen");

            Assert.Contains("+ [CarouselUIScript] Vincent", output);
            var refused = After(output, "screen");
            Assert.Contains("[CarouselUIScript] Eve", refused);
            Assert.Contains("[CarouselUIScript] Reach player level 35", refused);
            Assert.DoesNotContain("Get In", refused);
            // An unlocked character shows no lock text: Adam (level 3) and Zoe (level 5), the third and fourth Next.
            Assert.DoesNotContain("Reach player level", After(output, "click CarouselUIScript.NextButtonClicked", 3));
            Assert.DoesNotContain("Reach player level", After(output, "click CarouselUIScript.NextButtonClicked", 4));
            var played = After(output, "screen", 2);
            Assert.StartsWith("ZoePrefab(Clone) (", After(output, "objects ZoePrefab(Clone)"));
            Assert.DoesNotContain("[CarouselUIScript]", played);
            Assert.Contains("[MenuItemScript] Cross Road\n  [MenuItemScript] ∞", played);
            Assert.Matches(@"\[MenuControllerScript\] \d:\d\d", played);
        }

        [Fact]
        public void AMissionDrivenToItsDestinationAwardsScoreCoinsAndXpToShareAndTheNextMissionIsSaved()
        {
            using var run = new HostRun();
            // A point short of level 15 (2000 × (1 + 2 + ... + 14)), which opens the park.
            run.Profile(Returning(("PlayerLevel", 14f), ("PlayerXP", 209999f), ("NumberOfDefaultRetrys", 13),
                ("NumberOfPurchasedTurns", 297), ("NumberOfPurcasedBoosts", 297), ("NumberOfPurchasedTurnArounds", 297)));
            var play = new LivePlay(run, m_Output);
            Start(play);
            var limit = Timer(play.Screen());
            var driver = new MissionDriver(play, "VincentPrefab(Clone)") { Extensions = 12 };

            Assert.True(driver.Play(2000) == "complete", play.Transcript.ToString());
            var extended = play.Transcript.ToString().Split("LevelFailedDialogScript.OkButtonClicked").Length - 1;
            var left = Timer(play.Screen());
            play.Do("wait 5");
            var dialog = play.Screen();
            // Vincent doubles the score: level 14 × 1000 × the share of the time left; a coin per 20
            // points, and 100 for reaching level 15.
            var score = Convert.ToInt32(14000m * (Convert.ToDecimal(left) / (limit + 30 * extended))) * 2;
            var coins = Convert.ToInt32(score / 20f) + 100;
            Assert.Contains("[LevelCompleteDialogScript] Mission 1 Complete", dialog);
            Assert.Contains($"[LevelCompleteDialogScript] {score}", dialog);
            Assert.Contains($"[LevelCompleteDialogScript] {coins}", dialog);
            Assert.Contains("[LevelCompleteDialogScript] +100", dialog);
            Assert.Contains("[LevelCompleteDialogScript] 16", dialog);
            var shared = string.Join("\n", play.Do("click LevelCompleteDialogScript.TwitterButtonClicked\nclick LevelCompleteDialogScript.FacebookButtonClicked"));
            Assert.Contains($"log: OpenURL: https://twitter.com/intent/tweet?text=I+just+scored+{score}+points+in+", shared);
            Assert.Contains($"log: OpenURL: https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&caption=I+just+scored+{score}+points+in+", shared);
            play.Do("click LevelCompleteDialogScript.OkButtonClicked");
            Assert.Contains("[DialogScript] A new area of the city is now open", play.Screen());
            play.Do("click DialogScript.OkButtonClicked\nwait 1");

            var next = play.Screen();
            Assert.Contains("[MenuControllerScript] 2", next);
            Assert.Contains("[MenuItemScript] Get In", next);
            Assert.Equal(("2", $"{5000 + coins}", $"{209999 + score}", "15", "1"),
                (run.Saved("MissionLevel"), run.Saved("CoinCount"), run.Saved("PlayerXP"), run.Saved("PlayerLevel"), run.Saved("NumberOfMissionsCompleted")));
        }

        [Fact]
        public void WhenTheTimeRunsOutExtendSpendsARetryForThirtySecondsAndTheDialogThenRetriesTheMission()
        {
            using var run = new HostRun();
            run.Profile(Returning(("NumberOfDefaultRetrys", 1)));
            var play = new LivePlay(run, m_Output);
            Start(play);
            var limit = Timer(play.Screen());

            play.Do($"wait {limit + 3}");
            var failed = play.Screen();
            Assert.Contains("[LevelFailedDialogScript] Mission Failed!", failed);
            Assert.Contains("[LevelFailedDialogScript] 1", failed);
            play.Do("click LevelFailedDialogScript.OkButtonClicked");
            Assert.Equal(30, Timer(play.Screen()));
            play.Do("wait 33");
            var again = play.Screen();
            Assert.Contains("[LevelFailedDialogScript] Mission Failed!", again);
            Assert.Contains("[LevelFailedDialogScript] 0", again);
            // Left alone, the dialog counts down and retries.
            play.Do("wait 10");
            var retried = play.Screen();
            Assert.DoesNotContain("[LevelFailedDialogScript] Mission Failed!", retried);
            Assert.InRange(Timer(retried), limit - 6, limit - 2);
        }

        [Fact]
        public void ExtendWithNoRetriesLeftOpensTheShop()
        {
            using var run = new HostRun();
            run.Profile(Returning(("NumberOfDefaultRetrys", 0)));
            var play = new LivePlay(run, m_Output);
            Start(play);

            play.Do($"wait {Timer(play.Screen()) + 3}");
            Assert.Contains("[LevelFailedDialogScript] 0", play.Screen());
            play.Do("click LevelFailedDialogScript.OkButtonClicked");
            Assert.Contains("[ShopItemScript] Extend Time X3", play.Screen());
        }

        [Fact]
        public void ACarHittingTheCharacterAsItCrossesTheRoadKillsItAndTheMissionStartsAgain()
        {
            using var run = new HostRun();
            run.Profile(Returning(("NumberOfDefaultRetrys", 20)));
            var play = new LivePlay(run, m_Output);
            Start(play);
            var limit = Timer(play.Screen());
            var start = play.Find("VincentPrefab(Clone)").Value;

            // Crosses as a car comes along the character's lane, a car length behind it; should the
            // car miss, from the other side for the next one (three crosses), extending the time.
            for (int cross = 0; cross < 3 && !play.Screen().Contains("[DialogScript] You Died"); cross++)
            {
                var at = play.Find("VincentPrefab(Clone)").Value;
                var way = MissionDriver.Facing(at).Value;
                float Coming() => Cars(play).Where(c => MissionDriver.Lane(c) == way && Math.Abs((c.x - at.x) * way.z) + Math.Abs((c.z - at.z) * way.x) < 0.4f)
                    .Select(c => (at.x - c.x) * way.x + (at.z - c.z) * way.z).Where(d => d > 0.2f).DefaultIfEmpty(9f).Min();
                for (int i = 0; i < 900; i++)
                {
                    play.Extend();
                    var before = Coming();
                    play.Do("wait 0.5");
                    var now = Coming();
                    if (now < before - 0.1f && now < 1f) break;
                }
                play.Do("click MenuItemScript.ButtonClicked Cross Road\nwait 4");
            }

            Assert.Contains("[DialogScript] You Died", play.Screen());
            play.Do("click DialogScript.OkButtonClicked");
            var again = play.Screen();
            Assert.DoesNotContain("[DialogScript] You Died", again);
            Assert.Equal(limit, Timer(again));
            Assert.Equal("3", Stock(again, "Cross Road"));
            Assert.Equal(start, play.Find("VincentPrefab(Clone)").Value);
        }

        [Fact]
        public void EachPowerUpActsAndSpendsItsStockAndWithNoneLeftOffersTheShop()
        {
            using var run = new HostRun();
            // Eve (on level 35) never tries a driver's patience, so she stays in the car.
            run.Profile(Returning(("PlayerLevel", 35f), ("MissionLevel", 40), ("NumberOfPurchasedTurns", 20), ("NumberOfDefaultRetrys", 8)));
            var play = new LivePlay(run, m_Output);
            // A destination over 30 away (5:30) leaves room in the car for a boost and an overtake.
            Start(play, "EvePrefab(Clone)", 9, wanted: s => Timer(s) > 300);
            var screen = play.Screen();
            Assert.Equal(new[] { "3", "3", "3", "23" }, new[] { "Boost", "U Turn", "Cross Road", "Direction" }.Select(i => Stock(screen, i)));

            var way = MissionDriver.Facing(play.Find("EvePrefab(Clone)").Value).Value;
            CrossSafely(play, "EvePrefab(Clone)");
            Assert.Equal("2", Stock(play.Screen(), "Cross Road"));
            Assert.Equal((-way.x, -way.z), MissionDriver.Facing(play.Find("EvePrefab(Clone)").Value));
            UseOnce(play, "U Turn");
            UseOnce(play, "Boost");
            // The arrow is for the selected car's next junction: the turn is spent when it gets there.
            play.Do("click MenuItemScript.ButtonClicked Direction");
            var arrow = play.Screen().Last(l => l.EndsWith("Arrow)")).Split("] ")[1];
            play.Do("click MenuItemScript.ButtonClicked " + arrow);
            for (int i = 0; i < 240 && Stock(play.Screen(), "Direction") == "23"; i++) play.Do("wait 0.5");
            Assert.Equal("22", Stock(play.Screen(), "Direction"));
            // Hailed cars may be held up for minutes: she extends as a player would until one comes.
            var driver = new MissionDriver(play, "EvePrefab(Clone)") { Boosts = false, Extensions = 8 };
            for (int i = 0; i < 1500 && !play.Screen().Contains("[MenuItemScript] Get Out"); i++) driver.Play(1);
            // A boost in her one car is an achievement event: Perfection waits for the mission's end.
            UseOnce(play, "Boost");
            Assert.DoesNotContain("achievement unlocked: Perfection", play.Transcript.ToString());

            // Overtaking, the car shows Stop Overtaking in the place of Overtake.
            for (int i = 0; i < 100 && !play.Screen().Contains("[MenuItemScript] Stop Overtaking"); i++) play.Do("click MenuItemScript.ButtonClicked Overtake\nwait 0.3");
            for (int i = 0; i < 100 && !play.Screen().Contains("[MenuItemScript] Overtake"); i++) play.Do("click MenuItemScript.ButtonClicked Stop Overtaking\nwait 0.3");
            Assert.Equal("0", Stock(play.Screen(), "Overtake"));
            play.Do("click MenuItemScript.ButtonClicked Overtake");
            Assert.Contains("[DialogScript] Get more Overtakes", play.Screen());
            play.Do("click DialogScript.OkButtonClicked");
            Assert.Contains("[ShopItemScript] Overtake X3", play.Screen());
        }

        [Fact]
        public void TheHudAndNavigateItemsMoveTheCameraToTheDestinationTheCharacterAndTheSelectedCar()
        {
            using var run = new HostRun();
            run.Profile(Returning());
            var output = run.Play(s_Start.Concat(new[] { "objects VincentPrefab(Clone)", "objects DestinationRoadSegment(Clone)",
                "click MenuItemScript.ButtonClicked (DestinationIcon)", "wait 2", "objects Main Camera",
                "click MenuItemScript.ButtonClicked Navigate", "screen", "click MenuItemScript.ButtonClicked (CharacterFace)", "wait 2", "objects Main Camera",
                "click MenuItemScript.ButtonClicked (SelectedCarIcon)", "wait 3", "objects" }).ToArray());

            var character = LivePlay.Pos(After(output, "objects VincentPrefab(Clone)"));
            var destination = LivePlay.Pos(After(output, "objects DestinationRoadSegment(Clone)"));
            var cameras = output.Split('\n').Where(l => l.StartsWith("Main Camera (")).Select(LivePlay.Pos).ToArray();
            // The camera stands 0.5 back in z, inside the city (x from 7: the edge road's outer lane and pavement are at 6.85 and 6.6).
            (float x, float z) Over((float x, float z) p) => (Math.Max(p.x, 7f), p.z - 0.5f);
            Assert.Equal(Over(destination), cameras[0]);
            Assert.Equal(2, Regex.Matches(After(output, "screen"), @"\(CharacterFace\)").Count);
            Assert.Equal(Over(character), cameras[1]);
            var cars = After(output, "objects").Split('\n').Where(l => l.StartsWith("Car")).Select(LivePlay.Pos);
            Assert.Contains(cars, c => Math.Abs(Over(c).x - cameras[2].x) < 0.01f && Math.Abs(Over(c).z - cameras[2].z) < 0.11f);
        }

        /// <summary>150 s up to a distance of 10, 60 s more for every 10 after, 390 s past 40, and the character's extra time.</summary>
        [Theory]
        [InlineData(1, 0, "VincentPrefab(Clone)", 0)]
        [InlineData(40, 2, "AdamPrefab(Clone)", 30)]
        public void TheTimeLimitGrowsWithTheDistanceToTheDestination(int missionLevel, int next, string model, int extra)
        {
            using var run = new HostRun();
            run.Profile(Returning(("MissionLevel", missionLevel)));
            var output = run.Play(new[] { "wait 1", "click MenuItemScript.ButtonClicked Play Game" }
                .Concat(Enumerable.Repeat("click CarouselUIScript.NextButtonClicked", next))
                .Concat(new[] { "click CarouselUIScript.SelectButtonClicked", "objects " + model, "objects DestinationRoadSegment(Clone)", "screen" }).ToArray());

            var positions = output.Split('\n').Where(l => l.StartsWith(model) || l.StartsWith("DestinationRoadSegment")).Select(l => MissionDriver.Cell(LivePlay.Pos(l))).ToArray();
            var distance = Math.Abs(positions[0].x - positions[1].x) + Math.Abs(positions[0].z - positions[1].z);
            var expected = (distance <= 10 ? 150 : distance <= 20 ? 210 : distance <= 30 ? 270 : distance <= 40 ? 330 : 390) + extra;
            Assert.Equal(expected, Timer(After(output, "screen").Split('\n').Select(l => l.Trim())));
        }

        [Fact]
        public void APowerUpSpendsTheMissionsStockBeforeTheBoughtStock()
        {
            using var run = new HostRun();
            run.Profile(Returning(("NumberOfPurchasedTurnArounds", 1)));
            var play = new LivePlay(run, m_Output);
            Start(play);
            Assert.Equal("4", Stock(play.Screen(), "U Turn"));
            for (int i = 0; i < 3; i++) UseOnce(play, "U Turn");
            play.Do("click PauseMenuScript.LoadMainMenu");
            play.Do("click DialogScript.OkButtonClicked\nwait 1");

            Assert.Equal(("1", "3"), (run.Saved("NumberOfPurchasedTurnArounds"), run.Saved("NumberOfUTurnsUsed")));
        }

        [Fact]
        public void ZoesRoadCrossesNeverRunOut()
        {
            using var run = new HostRun();
            run.Profile(Returning(("NumberOfPurchasedRoadCrosses", 1), ("NumberOfDefaultRetrys", 10)));
            var play = new LivePlay(run, m_Output);
            Start(play, "ZoePrefab(Clone)", 3);

            for (int i = 0, deaths = 0; i < 4; i++)
            {
                var way = MissionDriver.Facing(play.Find("ZoePrefab(Clone)").Value).Value;
                CrossSafely(play, "ZoePrefab(Clone)");
                // Should a car hit her all the same, the mission starts again, and she crosses again.
                if (play.Screen().Contains("[DialogScript] You Died") && deaths++ < 3)
                {
                    play.Do("click DialogScript.OkButtonClicked");
                    i--;
                    continue;
                }
                Assert.Equal((-way.x, -way.z), MissionDriver.Facing(play.Find("ZoePrefab(Clone)").Value));
            }
            Assert.DoesNotContain("Get more Road Crosses", play.Transcript.ToString());
            // Nor do they spend the player's stock.
            play.Do("click PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked\nwait 1");
            Assert.Equal("1", run.Saved("NumberOfPurchasedRoadCrosses"));
        }
    }
}
