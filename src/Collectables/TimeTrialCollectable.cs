/*
 * A clock pickup for time trials that is optional to collect, tells the time-trial manager when
 * taken, and raises its pooled model to a height of 0.2.
 */
using UnityEngine;

namespace Assets.Collectables
{
    public class TimeTrialCollectable : CollectableItem
    {
        /// <summary>
        /// Does the same work as Create, but on an instance that already exists: bind the segment,
        /// then lift the model.
        /// </summary>
        public void Initlize(RoadSegments.RoadSegment roadSegment)
        {
            InitlizeCollectable(roadSegment, false);

            // Only y changes; x and z keep the segment position that LoadModel set.
            var pos = Model.transform.position;
            pos.y = 0.2f;
            Model.transform.position = pos;
        }

        public override void Collect()
        {
            RoadSegments.RoadManager.TimeTrialManager.CollectedPowerUp();
        }

        public override string AssetName
        {
            get
            {
                return "ClockPickupPrefab";
            }
        }

        public static TimeTrialCollectable Create(RoadSegments.RoadSegment roadSegment)
        {
            var collectable = ScriptableObject.CreateInstance<TimeTrialCollectable>();
            collectable.InitlizeCollectable(roadSegment, false);

            var pos = collectable.Model.transform.position;
            pos.y = .2f;
            collectable.Model.transform.position = pos;

            return collectable;
        }
    }
}
