using System.Collections.Generic;
using UnityEngine;

namespace Assets.Leaderboards.Interfaces
{
    /// <summary>
    /// One leaderboard: posts scores and loads the entries it shows.
    /// </summary>
    public interface ILeaderboard
    {
        string Title { get; }

        string PlayersCurrentScore { get; }

        string LeaderboardLoadingText { get; }

        void LoadScores();

        void ClearCurrentScores();

        void AddScore(string playerName, int totalScore, int totalSeconds, string shortText);

        IEnumerable<GameObject> GetLeaderboardEntryObjects();
    }
}
