/*
 * Fetches and posts scores for one dreamlo leaderboard over HTTP with Unity coroutines, then turns
 * the pipe-delimited reply into Score records sorted by score and one UI entry object per record.
 * Subclasses supply the key pair, the title and the player's score text. Start keeps the component
 * alive across scene loads and registers it with the shared leaderboard manager. LoadScores runs
 * GetScores, which stores the reply text and then calls SetLeaderboardItems. That method parses
 * the text with SetScoreList and ToStringArray, destroys the old entries and builds new ones. The
 * UI polls GetLeaderboardEntryObjects and LeaderboardLoadingText for the result.
 */
using Assets.Leaderboards.Interfaces;
using Assets.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Leaderboards
{
    /// <summary>
    /// Relies on MonoBehaviour for Start, StartCoroutine and Destroy, so subclasses must sit on a
    /// GameObject.
    /// </summary>
    public abstract class DreamloLeaderboard : MonoBehaviour, ILeaderboard
    {
        #region Consts / MEmebers

        /// <summary>
        /// Base address of the web service; each request appends a key and then a command path.
        /// </summary>
        private const string DreamloWebserviceURL = @"http://dreamlo.com/lb/";

        /// <summary>
        /// Raw body of the last reply; set to null while a request runs, so ToStringArray returns
        /// null until the reply arrives.
        /// </summary>
        private string m_LeadrbooardText;

        /// <summary>
        /// Parsed scores sorted best first; null when the reply had no lines.
        /// </summary>
        private List<Score> m_ScoreList;
        /// <summary>
        /// Entries created for the current scores; ClearCurrentScores destroys them and leaves this
        /// null until a load finds rows.
        /// </summary>
        private List<GameObject> m_LeaderboardEntryObjects;

        /// <summary>
        /// Shown by the UI: "Loading..." during a fetch, empty once entries are built, "No Data
        /// Found" when there are no rows.
        /// </summary>
        private string m_LoadingMessage;
        #endregion

        #region Properties
        /// <summary>
        /// Used only in add requests; PublicKey is used only to read scores.
        /// </summary>
        public abstract string PrivateKey { get; }
        public abstract string PublicKey { get; }

        public abstract string PlayersCurrentScore { get; }

        public abstract string Title { get; }

        #endregion

        #region UnityMethods  & Event Handlers

        void Start()
        {
            DontDestroyOnLoad(this);
            // The manager skips a board whose Title is already registered, so a second instance
            // with the same title is not added.
            LeaderboardManager.Current.AddLeaderboardToCollection(this);

            m_LeaderboardEntryObjects = new List<GameObject>();
        }
        #endregion
        #region Public Methods

        //Loads the list of players scores from the leaderboard service
        public void LoadScores()
        {
            // Returns at once; the entries appear later, when the UI polls for them.
            StartCoroutine(GetScores());
        }

        // Add's a score to the dreamlow leadrboards. The userName cant contain '/', '|',-'*'
        public void AddScore(string playerName, int totalScore, int totalSeconds,string shortText)
        {
            // The request's reply is not read.
            StartCoroutine(AddScoreWithPipe(playerName, totalScore, totalSeconds, shortText));
        }
        #endregion

        #region Private Methods

        private IEnumerator AddScoreWithPipe(string playerName, int totalScore, int totalSeconds, string shortText)
        {
            // '/' would split the URL path and '|' would split reply fields, so both are removed;
            // "Ann/B|C" becomes "AnnBC".
            playerName = Clean(playerName);
            shortText = Clean(shortText);

            // Path is private key, "/add-pipe/", escaped name, score, seconds and short text, each
            // separated by '/'.
            var www = new WWW(DreamloWebserviceURL + this.PrivateKey + "/add-pipe/" + WWW.EscapeURL(playerName) + "/" + totalScore + "/" + totalSeconds +"/" + shortText);
            yield return www;
        }

        IEnumerator GetScores()
        {
            m_LoadingMessage = "Loading...";
            m_LeadrbooardText = null;

            WWW www = new WWW(DreamloWebserviceURL + this.PublicKey + "/pipe/0/100");
            yield return www;

            m_LeadrbooardText = www.text;
            // Runs only after the request completes, so the parse sees the full reply.
            SetLeaderboardItems();
        }

        /// <summary>
        /// Destroys entries from last to first, then nulls the list; the manager also calls this
        /// when it switches boards.
        /// </summary>
        public void ClearCurrentScores()
        {
            if(this.m_LeaderboardEntryObjects != null)
            { 
                for(int i = this.m_LeaderboardEntryObjects.Count - 1; i >=0; i--)
                {
                    Destroy(this.m_LeaderboardEntryObjects.ElementAt(i));
                }
            }
            this.m_LeaderboardEntryObjects = null;
        }

        private void SetLeaderboardItems()
        {
            SetScoreList();
            // Parsing comes before clearing, so old entries are removed even when the new reply
            // has no rows.
            ClearCurrentScores();

            if (m_ScoreList != null && m_ScoreList.Any())
            {
                m_LeaderboardEntryObjects = new List<GameObject>();

                // The prefab is looked up once by name and cloned for each score.
                var leaderboardEntryPrefab = ObjectPool.GetObject("LeaderboardEntryPrefab");
                foreach(var item in m_ScoreList)
                {
                    var newGameObject = GameObject.Instantiate(leaderboardEntryPrefab);
                    
                    var uiScript = newGameObject.GetComponent<LeaderboardEntryUIScript>();

                    // A clone without the script is still kept, but it shows no text.
                    if (uiScript != null)
                    {
                        uiScript.SetValues(item.playerName, item.shortText, item.score.ToString(), string.Empty);
                    }

                    m_LeaderboardEntryObjects.Add(newGameObject);
                }

                m_LoadingMessage = string.Empty;
            }
            else
            {
                m_LoadingMessage = "No Data Found";
            }
        }
        /// <summary>
        /// Each line is name|score|seconds|text|date, and missing fields keep 0 or "". For example,
        /// "Ann|42|30|Fast_run" gives score 42, seconds 30, text "Fast run" and date "".
        /// </summary>
        private void SetScoreList()
        {
            var scoreLines = ToStringArray();

            if (scoreLines == null || scoreLines.Length == 0)
            {
                m_ScoreList = null;
                return;
            }

            Score[] scoresArray = new Score[scoreLines.Length];

            // Formatting your scores into a dreamlow.Score array
            for (int i = 0; i < scoreLines.Length; i++)
            {
                var info = scoreLines[i].Split(new char[] { '|' });

                var score = new Score();

                score.playerName = info[0];
                score.score = score.seconds = 0;
                score.shortText = score.dateString = "";

                if (info.Length > 1)
                {
                    score.score = CheckInt(info[1]);
                }
                if (info.Length > 2)
                {
                    score.seconds = CheckInt(info[2]);
                }
                if (info.Length > 3)
                {
                    score.shortText = RemoveUnderScores(info[3]);
                }
                if (info.Length > 4)
                {
                    score.dateString = info[4];
                }

                scoresArray[i] = score;
            }

            // Descending order, so the best score comes first.
            m_ScoreList = scoresArray.OrderByDescending(x => x.score).ToList();
        }
        /// <summary>
        /// RemoveEmptyEntries keeps a trailing newline from making a blank score; null or empty
        /// text returns null.
        /// </summary>
        public string[] ToStringArray()
        {
            if (string.IsNullOrEmpty(m_LeadrbooardText))
            {
                return null;
            }
            return m_LeadrbooardText.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
        }

        //Removes all invalid chars
        private string Clean(string s)
        {
            s = s.Replace("/", "");
            s = s.Replace("|", "");
            s = s.Replace("*", "");
            return s;
        }

        //If you've got any underscores in your names, we'll take them out before we display the leaderboard. Helpful if you use underscores instead of white space.
        private string RemoveUnderScores(string s)
        {
            // Applied here only to the fourth field, the short text.
            return s.Replace("_", " ");
        }

        public IEnumerable<GameObject> GetLeaderboardEntryObjects()
        {
            return this.m_LeaderboardEntryObjects;
        }

        public string LeaderboardLoadingText
        {
            get { return this.m_LoadingMessage; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// TryParse leaves 0 when parsing fails, so "12abc" and "" both give 0.
        /// </summary>
        private int CheckInt(string s)
        {
            var convertedInt = 0;
            int.TryParse(s, out convertedInt);
            
            return convertedInt;
        }
        #endregion
    }
}
