using System.Collections.Generic;
using Assets.Challanges.Implementations;
using Assets.Collectables;

namespace Assets.Challenges.Interfaces
{
    /// <summary>
    /// A challenge: pickups to collect on the way, and the reward for collecting them all.
    /// </summary>
    public interface IChallenge
    {
        IEnumerable<CollectableItem> CollectableItems { get; }

        ChallengeDifficulty Difficulty { get; }

        IChallengeReward Reward { get; }

        RewardType RewardType { get; }

        void Cleanup();
    }
}
