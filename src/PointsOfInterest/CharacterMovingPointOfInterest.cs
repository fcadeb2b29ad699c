/*
 * A moving point of interest that can be entered only while
 * RoadManager.Character.IsWalkingAroundPark is true.
 */
using Assets.RoadSegments;

namespace Assets.PointsOfInterest
{
    public class CharacterMovingPointOfInterest : MovingPointOfInterest
    {
        public override bool CanEnter
        {
            get { return RoadManager.Character.IsWalkingAroundPark; }
        }
    }
}
