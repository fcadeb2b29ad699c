using Assets.Challanges.Implementations;

namespace Assets.Challenges.Interfaces
{
    /// <summary>
    /// What completing a challenge gives.
    /// </summary>
    public interface IChallengeReward
    {
        string Description { get; }

        string Image { get; }

        int AmountToAward { get; }

        RewardType RewardType { get; }
    }
}
