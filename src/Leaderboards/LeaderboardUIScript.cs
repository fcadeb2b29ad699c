/*
 * Dialog that shows whichever leaderboard the shared manager marks as current. Start registers
 * ReloadCurrentLeaderboard as a LevelManager reconnect action and shows the board; DialogHiding
 * removes that action. Update polls every frame for the board's entries, loading text, title and
 * score text, and parents each entry under ScoresPanel. This way, entries created once an
 * asynchronous load finishes appear without further calls. The previous and next handlers remove
 * the reconnect action, switch boards and add it back.
 */
using Assets.MenuItems.Dialogs;
using Assets.Levels.SceneScripts;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Leaderboards
{
    public class LeaderboardUIScript : DialogScript
    {
        public Text LeaderboardTitleText;
        public Text YourScoreText;

        public Text LoadingText;
        public GameObject ScoresPanel;

        /// <summary>
        /// Last set of entries read from the current board; refreshed every frame.
        /// </summary>
        private IEnumerable<GameObject> m_LeaderboardEntries;


        #region Unity Event Methods

        void Start()
        {
            AddReconnectMethod();
            // Clears any previous board's entries and starts loading the current one.
            LeaderboardManager.Current.ShowCurrentLeaderboard();
        }

        #endregion
        #region Public Methods
        public void AddReconnectMethod()
        {
            // After a reconnect, the current board is loaded again.
            LevelManager.AddReconnectAction(ReloadCurrentLeaderboard);
        }

        public void RemoveReconnectMethod()
        {
            LevelManager.RemoveReconnectAction(ReloadCurrentLeaderboard);
        }

        public void ReloadCurrentLeaderboard()
        {
            LeaderboardManager.Current.ShowCurrentLeaderboard();
        }

        public override void DialogHiding()
        {
            RemoveReconnectMethod();
        }
        #endregion

        #region Unity Event Handlers

        void Update()
        {
            if (LeaderboardManager.Current != null)
            {
                // May be null while a board is still loading or has no rows, so the loop below is
                // guarded.
                m_LeaderboardEntries = LeaderboardManager.Current.CurrentLeaderboard.GetLeaderboardEntryObjects();
                LoadingText.text = LeaderboardManager.Current.CurrentLeaderboard.LeaderboardLoadingText;

                if(this.m_LeaderboardEntries != null)
                { 
                    for (int i = this.m_LeaderboardEntries.Count() - 1; i >= 0; i--)
                    {
                        var item = this.m_LeaderboardEntries.ElementAt(i);

                        if (item != null)
                        {
                            // worldPositionStays false keeps the prefab's local layout under the
                            // panel.
                            item.transform.SetParent(this.ScoresPanel.transform, false);
                        }
                    }
                }

                if(LeaderboardTitleText!= null)
                {
                    LeaderboardTitleText.text = LeaderboardManager.Current.CurrentLeaderboard.Title;
                }

                if (YourScoreText != null)
                {
                    YourScoreText.text = LeaderboardManager.Current.CurrentLeaderboard.PlayersCurrentScore;
                }
            }
        }

        public void LoadPreviousLeaderboard()
        {
            RemoveReconnectMethod();
            LeaderboardManager.Current.ShowPreviousLeaderboard();
            AddReconnectMethod();
        }

        public void LoadNextLeaderboard()
        {
            RemoveReconnectMethod();
            LeaderboardManager.Current.ShowNextLeaderboard();
            AddReconnectMethod();
        }
        #endregion
    }
}
