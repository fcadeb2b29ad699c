using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Game.Tests
{
    public class LeaderboardTests
    {
        const string Missions = "MISSIONS_COMPLETED";

        [Fact]
        public void TheSettingsPanelShowsEachBoardBestFirstAndPagesBetweenThem()
        {
            using var server = new LeaderboardServer();
            server.Post(Missions, "g1", "3", "Ann-Steam");
            server.Post(Missions, "g2", "9", "Bob-Steam");
            using var run = server.Run();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 4));
            var steps = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowLeaderboards", "wait 1",
                "click LeaderboardUIScript.LoadNextLeaderboard", "wait 1", "click LeaderboardUIScript.LoadPreviousLeaderboard", "wait 1").Split("\n> ");

            Assert.Contains("+ [LeaderboardUIScript] Missions Completed", steps[2]);
            Assert.Contains("+ [LeaderboardUIScript] Your score:4", steps[2]);
            Assert.Contains("+ [LeaderboardUIScript] Loading...", steps[2]);
            Assert.Contains("+ [LeaderboardEntryUIScript] Bob\n+ [LeaderboardEntryUIScript] 9\n+ [LeaderboardEntryUIScript] Ann\n+ [LeaderboardEntryUIScript] 3", steps[3]);
            Assert.Contains("+ [LeaderboardUIScript] Player Level", steps[4]);
            Assert.Contains("- [LeaderboardEntryUIScript] Bob", steps[4]);
            Assert.Contains("+ [LeaderboardUIScript] No Data Found", steps[5]);
            Assert.Contains("+ [LeaderboardUIScript] Missions Completed", steps[6]);
            Assert.Contains("+ [LeaderboardEntryUIScript] Bob", steps[7]);
            Assert.DoesNotContain("Exception", string.Concat(steps));
        }

        /// <summary>
        /// A mission driven to its destination posts the player's mission and level; the level-complete
        /// dialog's leaderboard button shows them on the boards beside another player's.
        /// </summary>
        [Fact]
        public void ACompletedMissionPostsTheMissionAndLevelThatTheDialogsBoardsShow()
        {
            using var server = new LeaderboardServer();
            server.Post(Missions, "g2", "9", "Bob-Steam");
            using var run = server.Run();
            run.Profile(("HasPlayedBefore", 1), ("MissionLevel", 1), ("SideOfRoad", 1), ("PlayerLevel", 5f), ("PlayerXP", 20000f), ("CoinCount", 5000), ("NumberOfDefaultRetrys", 13),
                ("NumberOfPurchasedTurns", 297), ("NumberOfPurcasedBoosts", 297), ("NumberOfPurchasedTurnArounds", 297));
            var play = new LivePlay(run);
            MissionTests.Start(play);
            Assert.True(new MissionDriver(play, "VincentPrefab(Clone)") { Extensions = 12 }.Play(2000) == "complete", play.Transcript.ToString());
            play.Do("click LevelCompleteDialogScript.LeaderbooardButtonClicked\nwait 1");
            var missions = play.Screen();
            play.Do("click LeaderboardUIScript.LoadNextLeaderboard\nwait 1");
            var levels = play.Screen();
            // Next before the dialog has counted up still gives the whole score as XP (a coin for every 20 points).
            play.Do("click LevelCompleteDialogScript.OkButtonClicked\nwait 1\nclick PauseMenuScript.LoadMainMenu\nclick DialogScript.OkButtonClicked\nwait 1");
            var (coins, xp) = (int.Parse(run.Saved("CoinCount")) - 5000, float.Parse(run.Saved("PlayerXP"), CultureInfo.InvariantCulture) - 20000);
            Assert.InRange(xp, coins * 20 - 20, coins * 20 + 20);

            // The game posts under the signed-in Steam name, the machine's user name (underscores shown as spaces).
            Assert.Contains($"[LeaderboardEntryUIScript] Bob\n[LeaderboardEntryUIScript] 9\n[LeaderboardEntryUIScript] {Environment.UserName.Replace("_", " ")}\n[LeaderboardEntryUIScript] 1", string.Join("\n", missions));
            Assert.Contains($"[LeaderboardEntryUIScript] {Environment.UserName.Replace("_", " ")}\n[LeaderboardEntryUIScript] 5", string.Join("\n", levels));
        }

        [Theory]
        [InlineData("g1", "4", "Ann_Lee-Steam", "Ann Lee", "4")]   // underscores in a name are shown as spaces
        [InlineData("g1", "3000000000", "Ann-Steam", "Ann", "0")]  // a score that does not parse counts 0
        [InlineData("Ann%0Ag1", "4", "", "Ann", "0")]              // a line with only a name: score 0, the name shown
        public void EachLineOfABoardIsReadFieldByField(string name, string score, string text, string shownName, string shownScore)
        {
            using var server = new LeaderboardServer();
            server.Post(Missions, name, score, text);
            using var run = server.Run();
            var output = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowLeaderboards", "wait 1");

            Assert.Contains($"+ [LeaderboardEntryUIScript] {shownName}\n+ [LeaderboardEntryUIScript] {shownScore}\n", output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    /// <summary>
    /// A fresh dreamlo stand-in on a free 127.0.0.1 port with the game's two boards; the host it
    /// runs reaches it as its HTTP proxy.
    /// </summary>
    public sealed class LeaderboardServer : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly WebApplication m_App = Dreamlo.Program.Build(new[] { "--urls", "http://127.0.0.1:0",
            "--board", "MISSIONS_COMPLETED_PRIVATE_KEY=MISSIONS_COMPLETED_PUBLIC_KEY", "--board", "PLAYER_LEVEL_PRIVATE_KEY=PLAYER_LEVEL_PUBLIC_KEY" });

        public LeaderboardServer() => m_App.StartAsync().Wait();

        public string Address => m_App.Urls.First();

        /// <summary>Posts a score as another player's game would.</summary>
        public void Post(string board, string name, string score, string text) =>
            s_Client.GetStringAsync($"{Address}/lb/{board}_PRIVATE_KEY/add-pipe/{name}/{score}/0/{text}").Wait();

        public HostRun Run() => new HostRun { Environment = { ["HTTP_PROXY"] = Address } };

        public void Dispose() => m_App.StopAsync().Wait();
    }
}
