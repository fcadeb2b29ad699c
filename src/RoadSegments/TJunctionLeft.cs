/*
 * T-junction road piece whose side branch opens to the left. It takes the shared T-junction prefab
 * from the pool, turns it 180 degrees about z and places it through InitilizeRoadSegment. Starting
 * and traffic flow directions list the same three openings, in different orders.
 */
using System.Collections.Generic;
using Assets.ObserverPattern;
using Assets.Utilities;
using UnityEngine;

namespace Assets.RoadSegments
{
    public class TJunctionLeft : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            GameObject newRoadObject = ObjectPool.GetObject("TJunctionPrefab");
            // Unrotated, the prefab's branch points Right, as in TJunctionRight, and 180 degrees
            // turns it to Left.
            newRoadObject.transform.Rotate(0, 0, 180);

            InitilizeRoadSegment(newRoadObject, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
            yield return Direction.Left;
        }

        /// <summary>
        /// Exits a car may turn toward: traffic leaves through each opening.
        /// </summary>
        public override IEnumerable<Direction> GetTrafficFlowDirections()
        {
            yield return Direction.Down;
            yield return Direction.Up;
            yield return Direction.Left;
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
        /// Only the two through-road directions; the Left branch is left out.
        /// </summary>
        public override IEnumerable<Direction> GetCurrentFlowDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
        }
    }
}
