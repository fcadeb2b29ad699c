/*
 * A coin-bag pickup on a road segment that plays the coin sound and gives its stored coin count to
 * the current player when collected; Create makes the instance and Initlize stores the count
 * before binding the segment and loading the model.
 */
using Assets.MusicAndSound;
using UnityEngine;

namespace Assets.Collectables
{
    public class CoinBag : CollectableItem
    {
        private int m_NumberOfCoins;

        public void Initlize(RoadSegments.RoadSegment roadSegment, int numberOfCoins, bool hasToBeCollected)
        {
            // Stored here and read only in Collect.
            m_NumberOfCoins = numberOfCoins;
            InitlizeCollectable(roadSegment, hasToBeCollected);
        }

        public override void Collect()
        {
            MusicManager.PlayCoinCollectSound();
            Player.Current.AwardCoins(m_NumberOfCoins);
        }

        public override string AssetName
        {
            get
            {
                return "MoneyPotPrefab";
            }
        }

        public static CoinBag Create(RoadSegments.RoadSegment roadSegment, int numberOfCoins, bool hasToBeCollected)
        {
            var collectable = ScriptableObject.CreateInstance<CoinBag>();
            collectable.Initlize(roadSegment, numberOfCoins, hasToBeCollected);
            return collectable;
        }
    }
}
