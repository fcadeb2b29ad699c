/*
 * A pickup bound to a road segment that must be collected and only plays the coin sound when
 * taken; Create builds it as a ScriptableObject and binds it to its segment.
 */
using Assets.MusicAndSound;
using UnityEngine;

namespace Assets.Collectables
{
    public class ChallengeCollectable : CollectableItem
    {
        public override void Collect()
        {
            MusicManager.PlayCoinCollectSound();
        }

        public override string AssetName
        {
            get
            {
                return "MoneyPotPrefab";
            }
        }

        public static ChallengeCollectable Create(RoadSegments.RoadSegment roadSegment)
        {
            var collectable = ScriptableObject.CreateInstance<ChallengeCollectable>();
            // Passing true marks it as required, as read through HasToBeCollected.
            collectable.InitlizeCollectable(roadSegment,true);

            return collectable;
        }
    }
}
