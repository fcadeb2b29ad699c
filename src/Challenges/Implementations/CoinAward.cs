/*
 * A coin reward for a challenge. The amount is the difficulty's integer value times 3000; a value
 * of 2 gives 6000 coins and the Description "6000 coins".
 */
using Assets.Challanges.Implementations;
using Assets.Challenges.Interfaces;

namespace Assets.Challenges.Implementations
{
    class CoinAward : IChallengeReward
    {
        private readonly ChallengeDifficulty m_ChallengeDifficulty;

        public CoinAward(ChallengeDifficulty difficulty)
        {
            m_ChallengeDifficulty = difficulty;
        }

        private int CoinAmount
        {
            // A difficulty whose underlying value is 0 awards no coins. AmountToAward and
            // Description both read this property.
            get { return (int) m_ChallengeDifficulty*3000; }
        }

        public string Description
        {
            get { return string.Format("{0} coins", CoinAmount); }
        }

        public string Image
        {
            get
            {
                return "Coins";
            }
        }

        public int AmountToAward
        {
            get { return CoinAmount; }
        }

        public RewardType RewardType
        {
            get
            {
                return RewardType.Coin;
            }
        }

        
    }
}
