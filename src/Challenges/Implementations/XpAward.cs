/*
 * An XP reward for a challenge. The amount is the difficulty's integer value times 15000, so a
 * value of 3 gives 45000 XP. ChallengeManager adds this amount when testing whether a challenge
 * pushes the player into the next level.
 */
using Assets.Challanges.Implementations;
using Assets.Challenges.Interfaces;

namespace Assets.Challenges.Implementations
{
    public class XpAward : IChallengeReward
    {
        private readonly ChallengeDifficulty m_ChallengeDifficulty;

        public XpAward(ChallengeDifficulty difficulty)
        {
            m_ChallengeDifficulty = difficulty;
        }

        private int XpAmount
        {
            get { return (int)m_ChallengeDifficulty * 15000; }
        }

        public string Description
        {
            get { return string.Format("{0} xp", XpAmount); }
        }

        public string Image
        {
            get { return "ProgressBar"; }
        }

        public int AmountToAward
        {
            get { return XpAmount; }
        }

        public RewardType RewardType
        {
            get
            {
                return RewardType.Xp;
            }
        }

       
    }
}
