/*
 * Base for achievements: each subclass supplies a name, description and score, and the base
 * restores and saves an unlocked flag keyed by that name. Construction reads the stored flag and
 * sets progress to 1 if unlocked, else 0. Unlock writes the flag back and asks the current manager
 * to show a notification for this achievement.
 */
using Assets.Utilities;

namespace Assets.Achievements.Classes
{
    public abstract class Achievement
    {
        private float m_Progress;
        public bool HasUnlocked;

        #region Constructor

        protected Achievement()
        {
            HasUnlocked = PlayerPrefsManager.GetInt(string.Format("HasUnlocked{0}", Name)) == 1;
            if (HasUnlocked)
                m_Progress = 1;
            else m_Progress = 0;
        }

        #endregion Constructor

        #region Properties

        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract int Score { get; }
        /// <summary>
        /// Removes spaces only, so "Day Lark" becomes "DayLark"; other punctuation such as "?" or
        /// "!" is kept.
        /// </summary>
        public string BackendName { get { return Name.Replace(" ", string.Empty); } }
        public virtual bool CanAutomaticallyUnlock { get; set; }

        #endregion Properties

        #region Methods

        public void Unlock()
        {
            HasUnlocked = true;
            PlayerPrefsManager.SetInt(string.Format("HasUnlocked{0}", Name), 1);
            AchievementManager.Current.ShowAchievementNotification(this);
        }

        #endregion Methods
        #region Properties

        public float Progress
        {
            get { return m_Progress; }
            set { m_Progress = value; }
        }

        #endregion Properties
    }
}
