/*
 * Holds the state an Xbox Live leaderboard exposes to the UI: its entry GameObjects, the player's
 * score text and a loading message. Subclasses name the board through Title and LeaderboadName.
 * GetLeaderboardEntryObjects rebuilds the entries through SetLeaderboardItems only while
 * m_ResetLeaderboard is set, and then clears the flag. The UI polls that method every frame, so
 * the rebuild happens once per setting of the flag.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Assets.Leaderboards.Interfaces;
using Assets.Utilities;
using System.Collections;

namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    public abstract class XboxLiveLeaderboard
    {
        private List<GameObject> m_LeaderboardEntryObjects;
        private string m_PlayerScoreText;
        private string m_LoadingText;
        /// <summary>
        /// When true, the next entry request rebuilds the entries first.
        /// </summary>
        private bool m_ResetLeaderboard;

        public abstract string Title { get; }
        public abstract string LeaderboadName { get; }

        public void LoadScores()
        {
        }

        public void AddScore(string playerName, int totalScore, int totalSeconds, string shortText)
        {
        }

       
        /// <summary>
        /// Destroys entries from last to first, then nulls the list so callers get null until the
        /// entries are rebuilt.
        /// </summary>
        public void ClearCurrentScores()
        {
            if (this.m_LeaderboardEntryObjects != null)
            {
                for (int i = this.m_LeaderboardEntryObjects.Count - 1; i >= 0; i--)
                {
                    GameObject.Destroy(this.m_LeaderboardEntryObjects.ElementAt(i));
                }
            }
            this.m_LeaderboardEntryObjects = null;
        }

      
        public string PlayersCurrentScore
        {
            get { return this.m_PlayerScoreText; }
        }

        public IEnumerable<GameObject> GetLeaderboardEntryObjects()
        {
            if (m_ResetLeaderboard)
            {
                SetLeaderboardItems();
                m_ResetLeaderboard = false;
            }
            return this.m_LeaderboardEntryObjects;
        }

        public string LeaderboardLoadingText
        {
            get { return this.m_LoadingText; }
        }

        private void SetLeaderboardItems()
        {
        }
    }
}
