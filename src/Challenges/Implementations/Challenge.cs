/*
 * Builds one challenge by choosing which quarters of the maze must be visited, placing a
 * collectable on a random road segment in each, and later reporting completion and the reward.
 * Difficulty decides the quarters: Easy uses the starting quarter, Medium adds one randomly chosen
 * neighbour, Hard adds both neighbours, and Extreme uses all four. The reward type is drawn once
 * in the constructor, so every read of Reward and RewardType agrees even though a new award object
 * is built each time.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Challenges.Implementations;
using Assets.Collectables;
using Assets.Challenges.Interfaces;
using Assets.RoadSegments;

namespace Assets.Challenges.Implementations
{
    public class Challenge : IChallenge
    {
        private readonly ChallengeDifficulty m_ChallengeDifficulty;
        private readonly int m_RewardIndex;

        public Challenge(ChallengeDifficulty difficulty, IEnumerable<RoadSegment> roadSegments)
        {
            m_ChallengeDifficulty = difficulty;
            // A draw of 1 selects the coin reward and any other value selects the XP reward.
            // Reward reads this field.
            m_RewardIndex = RoadManager.Random.Next(0,2);
            var collectableItems = new List<CollectableItem>();
            var startingMazeSegment = RoadManager.Character.StartingRoadSegment.MazeSegment;
            var mazeSegmentsToUse = new List<MazeSegment>();


            if (m_ChallengeDifficulty == ChallengeDifficulty.Easy)
            {
                mazeSegmentsToUse.Add(startingMazeSegment);
            }
            if (m_ChallengeDifficulty == ChallengeDifficulty.Medium)
            {
                mazeSegmentsToUse.Add(startingMazeSegment);
                // Neighbours are found by stepping the enum's integer value by one and wrapping
                // between TopLeft and BottomLeft. For example, one step left of TopLeft gives
                // BottomLeft.
                var startSegmentSide = (int)startingMazeSegment;
                if (RoadManager.Random.Next(0, 2) == 0)
                {
                    var neighbouringSide = startSegmentSide - 1;
                    if (neighbouringSide < (int)MazeSegment.TopLeft)
                    {
                        neighbouringSide = (int) MazeSegment.BottomLeft;
                    }
                    mazeSegmentsToUse.Add((MazeSegment)neighbouringSide);
                }
                else
                {
                    var neighbouringSide = startSegmentSide + 1;
                    if (neighbouringSide > (int)MazeSegment.BottomLeft)
                    {
                        neighbouringSide = (int)MazeSegment.TopLeft;
                    }
                    mazeSegmentsToUse.Add((MazeSegment)neighbouringSide);
                }
            }

            if (m_ChallengeDifficulty == ChallengeDifficulty.Hard)
            {
                var startSegmentSide = (int)startingMazeSegment;
                var neighbouringSideToLeft = startSegmentSide - 1;
                if (neighbouringSideToLeft < (int)MazeSegment.TopLeft)
                {
                    neighbouringSideToLeft = (int)MazeSegment.BottomLeft;
                }
                var neighbouringSideToRight = startSegmentSide + 1;
                if (neighbouringSideToRight > (int)MazeSegment.BottomLeft)
                {
                    neighbouringSideToRight = (int)MazeSegment.TopLeft;
                }

                mazeSegmentsToUse.Add(startingMazeSegment);
                mazeSegmentsToUse.Add((MazeSegment)neighbouringSideToLeft);
                mazeSegmentsToUse.Add((MazeSegment)neighbouringSideToRight);
            }

            if (m_ChallengeDifficulty == ChallengeDifficulty.Extreme)
            {
                mazeSegmentsToUse.Add(MazeSegment.TopLeft);
                mazeSegmentsToUse.Add(MazeSegment.TopRight);
                mazeSegmentsToUse.Add(MazeSegment.BottomRight);
                mazeSegmentsToUse.Add(MazeSegment.BottomLeft);
            }

            foreach (var mazeSegment in mazeSegmentsToUse)
            {
                // A lazy query, enumerated both by Count and by ElementAtOrDefault.
                var roadSegmentsInMazeSegment = roadSegments.Where(r => r.MazeSegment == mazeSegment);

                var roadSegmentToUse =
                    roadSegmentsInMazeSegment.ElementAtOrDefault(RoadManager.Random.Next(0, roadSegmentsInMazeSegment.Count()));

                // If a quarter has no road segments, ElementAtOrDefault returns null and the
                // collectable falls back to the first road segment of the whole set.
                if (roadSegmentToUse == null)
                {
                    roadSegmentToUse = roadSegments.FirstOrDefault();
                }

                collectableItems.Add(ChallengeCollectable.Create(roadSegmentToUse));

            }
            // A difficulty outside the four cases leaves this list empty. IsComplete is then true
            // at once, because All over no items returns true.
            CollectableItems = collectableItems;
        }
        
        public IEnumerable<CollectableItem> CollectableItems { get; private set; }
        public bool IsComplete
        {
            get { return CollectableItems.All(i => i.IsCollected); }
        }

       
        public ChallengeDifficulty Difficulty
        {
            get { return m_ChallengeDifficulty; }
        }

        public IChallengeReward Reward
        {
            get
            {
                if (m_RewardIndex == 1)
                {
                    return new CoinAward(m_ChallengeDifficulty);
                }
                return new XpAward(m_ChallengeDifficulty);
            }
        }

        public Assets.Challanges.Implementations.RewardType RewardType
        {
            get
            {
                return Reward.RewardType;
            }
        }


        /// <summary>
        /// Removes every collectable. ChallengeManager.ResetChallenge calls this before it drops
        /// the challenge.
        /// </summary>
        public void Cleanup()
        {
            foreach (var collectableItem in CollectableItems)
            {
                collectableItem.CleanUp();
            }
        }
    }
}
