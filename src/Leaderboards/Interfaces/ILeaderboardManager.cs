/*
 * Contract for a set of leaderboards: boards are added, found by title, and one current board is
 * shown or paged to the next or previous.
 */
namespace Assets.Leaderboards.Interfaces
{
    /// <summary>
    /// Holds the leaderboards and pages through them.
    /// </summary>
    public interface ILeaderboardManager
    {
        ILeaderboard CurrentLeaderboard { get; }

        void AddLeaderboardToCollection(ILeaderboard leaderboard);

        ILeaderboard TryGetLeaderBoard(string title);

        void ShowCurrentLeaderboard();

        void ShowNextLeaderboard();

        void ShowPreviousLeaderboard();

        void Reset();
    }
}
