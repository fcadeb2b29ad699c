/*
 * Tracks the registered Xbox Live leaderboards, with unique titles, plus a cursor that wraps in
 * both directions. Every show clears the entries of the board current before it and loads the
 * board at the cursor. AddLeaderboardToCollection creates the list lazily, and the other members
 * index it directly, so registration must come first.
 */
using Assets.Leaderboards.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    class XboxLiveLeaderboardManager : ILeaderboardManager
    {
        /// <summary>
        /// Slot in m_Leaderboards for the board to show; starts at 0.
        /// </summary>
        private int m_CurrentIndex;
        private ILeaderboard m_Current;
        private List<ILeaderboard> m_Leaderboards;

        public void AddLeaderboardToCollection(ILeaderboard leaderboard)
        {
            if (m_Leaderboards == null)
            {
                m_Leaderboards = new List<ILeaderboard>();
            }
            // Boards with a title already present are dropped.
            if (m_Leaderboards.All(c => c.Title != leaderboard.Title))
            {
                m_Leaderboards.Add(leaderboard);
            }
            // With the cursor at 0 this keeps the first board added as current.
            m_Current = m_Leaderboards.ElementAt(m_CurrentIndex);
        }
        
        public void LoadLeaderboards()
        {
        }

        public ILeaderboard TryGetLeaderBoard(string title)
        {
            // Null when no board has this title.
            return m_Leaderboards.FirstOrDefault(l => l.Title == title);
        }

        public ILeaderboard CurrentLeaderboard
        {
            get { return m_Current; }
        }

        public void ShowCurrentLeaderboard()
        {
            if (m_Current != null)
            {
                m_Current.ClearCurrentScores();
            }
            m_Current = m_Leaderboards.ElementAt(m_CurrentIndex);
            m_Current.LoadScores();
        }

        public void ShowPreviousLeaderboard()
        {
            m_CurrentIndex--;

            if (m_CurrentIndex < 0)
            {
                // Wraps to the last slot: with 4 boards, -1 becomes 3.
                m_CurrentIndex = m_Leaderboards.Count - 1;
            }

            ShowCurrentLeaderboard();
        }

        public void ShowNextLeaderboard()
        {
            m_CurrentIndex++;

            if (m_CurrentIndex > m_Leaderboards.Count - 1)
            {
                // Wraps to the first slot: with 4 boards, 4 becomes 0.
                m_CurrentIndex = 0;
            }

            ShowCurrentLeaderboard();
        }

        /// <summary>
        /// Leaves the cursor in place, so the next show reloads the same slot without clearing the
        /// old board.
        /// </summary>
        public void Reset()
        {
            m_Current = null;
        }
    }
}
