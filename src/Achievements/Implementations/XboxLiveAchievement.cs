/*
 * Achievement whose name, description and score are passed in at construction rather than fixed in
 * the class. It does not override the automatic-unlock check, so that property returns whatever
 * was last set, which is false until then.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class XboxLiveAchievement : Achievement
    {
        private string m_Name;
        private string m_Description;
        private int m_Score;

        #region Constructor

        /// <summary>
        /// The stored name, description and score are what the overridden properties return, and
        /// they also form the saved flag key.
        /// </summary>
        public XboxLiveAchievement(string name, string description, int score, float progressionsAmount, bool hasUnlocked)
        {
            m_Name = name;
            m_Description = description;
            m_Score = score;

            // Progress is set before Unlock, and Unlock does not touch progress, so a passed
            // amount of 0.3 stays 0.3 even when hasUnlocked is true; Unlock still saves the flag
            // and shows a notification.
            Progress = progressionsAmount;
            if (hasUnlocked)
                Unlock();
        }

        #endregion Constructor
        #region Override of Achievement

        public override string Name
        {
            get
            {
                return m_Name;
            }
        }

        public override string Description
        {
            get
            {
                return m_Description;
            }
        }

        public override int Score
        {
            get
            {
                return m_Score;
            }
        }

        #endregion Override of Achievement
    }
}
