/*
 * Keeps a list of leaderboards with unique titles and a cursor into it, and moves that cursor
 * forward or backward with wraparound. Each switch clears the entries of the previously current
 * board and asks the new one to load its scores. The list is created only in
 * AddLeaderboardToCollection, and the other members read it without a null check, so a board must
 * be added first.
 */
using Assets.Leaderboards.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Leaderboards.Implemenatations.Dreamlow
{
    public class DreamlowLeaderboardManager : ILeaderboardManager
    {
        /// <summary>
        /// Cursor into m_Leaderboards; starts at 0.
        /// </summary>
        private int m_CurrentIndex;
        private ILeaderboard m_Current;
        private List<ILeaderboard> m_Leaderboards;

        public void LoadLeaderboards()
        {
        }

        public ILeaderboard TryGetLeaderBoard(string title)
        {
            // Returns null when no title matches.
            return m_Leaderboards.FirstOrDefault(l => l.Title == title);
        }

        public ILeaderboard CurrentLeaderboard
        {
            get { return m_Current; }
        }

        public void AddLeaderboardToCollection(ILeaderboard leaderboard)
        {
            if (m_Leaderboards == null)
            {
                m_Leaderboards = new List<ILeaderboard>();
            }
            // A repeated title is ignored, and the first board registered keeps its place.
            if (m_Leaderboards.All(c => c.Title != leaderboard.Title))
            {
                m_Leaderboards.Add(leaderboard);
            }
            // Re-reads the cursor slot each time, so with the cursor at 0 the first board added
            // stays current.
            m_Current = m_Leaderboards.ElementAt(m_CurrentIndex);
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

        public void ShowNextLeaderboard()
        {
            m_CurrentIndex++;

            // Wraps past the end: with 3 boards, index 2 becomes 3 and then 0.
            if(m_CurrentIndex > m_Leaderboards.Count-1)
            {
                m_CurrentIndex = 0;
            }

            ShowCurrentLeaderboard();
        }
       

        /// <summary>
        /// Clears only the current reference and keeps the cursor, so the next show skips clearing
        /// the old board and loads the same slot.
        /// </summary>
        public void Reset()
        {
            m_Current = null;
        }

        public void ShowPreviousLeaderboard()
        {
            m_CurrentIndex--;

            // Wraps below zero: with 3 boards, index 0 becomes -1 and then 2.
            if (m_CurrentIndex < 0)
            {
                m_CurrentIndex = m_Leaderboards.Count-1;
            }

            ShowCurrentLeaderboard();
        }
    }
}
