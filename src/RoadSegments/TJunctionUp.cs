/*
 * T-junction road piece with a horizontal through road and a side branch that opens upward. The
 * shared pooled prefab is turned 270 degrees about z before InitilizeRoadSegment places it.
 * Starting and traffic flow directions list Left, Right and Up in the same order.
 */
using System.Collections.Generic;
using Assets.ObserverPattern;
using Assets.Utilities;
using UnityEngine;

namespace Assets.RoadSegments
{
    public class TJunctionUp : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            GameObject newRoadObject = ObjectPool.GetObject("TJunctionPrefab");
            // 270 degrees turns the branch, which points Right without rotation, round to Up.
            newRoadObject.transform.Rotate(0, 0, 270);

            InitilizeRoadSegment(newRoadObject, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Left;
            yield return Direction.Right;
            yield return Direction.Up;
        }

        /// <summary>
        /// Exits a car may turn toward: traffic leaves through each opening.
        /// </summary>
        public override IEnumerable<Direction> GetTrafficFlowDirections()
        {
            yield return Direction.Left;
            yield return Direction.Right;
            yield return Direction.Up;
        }

        public override bool HasTrafficFlow
        {
            get { return true; }
        }

        public override RoadSegmentType RoadSegmentType
        {
            get { return RoadSegmentType.TJunction; }
        }

        /// <summary>
        /// Only the Left and Right through road; the Up branch is left out.
        /// </summary>
        public override IEnumerable<Direction> GetCurrentFlowDirections()
        {
            yield return Direction.Left;
            yield return Direction.Right;
        }
    }
}
