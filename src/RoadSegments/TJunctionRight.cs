/*
 * T-junction road piece whose side branch opens to the right. It uses the shared T-junction prefab
 * from the pool without rotation, so the prefab's own layout is this piece, and places it through
 * InitilizeRoadSegment. Starting and traffic flow directions both list Up, Down, Right in that
 * order.
 */
using System.Collections.Generic;
using Assets.ObserverPattern;
using Assets.Utilities;
using UnityEngine;

namespace Assets.RoadSegments
{
    public class TJunctionRight : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            GameObject newRoadObject = ObjectPool.GetObject("TJunctionPrefab");

            InitilizeRoadSegment(newRoadObject, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
            yield return Direction.Right;
        }

        /// <summary>
        /// Exits a car may turn toward, in the order Up, Down, then the side branch.
        /// </summary>
        public override IEnumerable<Direction> GetTrafficFlowDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
            yield return Direction.Right;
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
        /// Only the straight Up and Down road; the Right branch is left out.
        /// </summary>
        public override IEnumerable<Direction> GetCurrentFlowDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
        }
    }
}
