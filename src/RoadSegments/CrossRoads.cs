/*
 * Sets up a four-way junction segment from a pooled prefab, with four traffic lights and
 * per-direction textures for both driving sides. It reports that traffic may start and flow in all
 * four directions.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Utilities;

namespace Assets.RoadSegments
{
    public class CrossRoads : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            // The pooled prefab is positioned by the base class's InitilizeRoadSegment, and the
            // lights are added after that call.
            var road = ObjectPool.GetObject("CrossRoadsPrefab");

            InitilizeRoadSegment(road, xPosition, zPosition);

            // Four lights, passed 0, 90, 180 and 270 in turn, one per quarter turn.
            AddTrafficLight(0);
            AddTrafficLight(90);
            AddTrafficLight(180);
            AddTrafficLight(270);
			
            // Each direction property takes the texture whose name ends in the opposite direction
            // (Down gets ...Up, Left gets ...Right). The second block repeats this pairing with
            // the Right-suffixed names for right-hand drive.
            DownLeftHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteUp");
            UpLeftHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteDown");
            RightLeftHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteLeft");
            LeftLeftHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteRight");

            DownRightHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteUpRight");
            UpRightHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteDownRight");
            RightRightHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteLeftRight");
            LeftRightHandDrive = ObjectPool.GetTexture("RoadIntersectionCompleteRightRight");
        }

        /// <summary>
        /// See <see cref="GetStartingDirections"/>
        /// </summary>
        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;
            yield return Direction.Left;
            yield return Direction.Right;
        }

        public override IEnumerable<Direction> GetTrafficFlowDirections()
        {
            yield return Direction.Down;
            yield return Direction.Up;
            yield return Direction.Left;
            yield return Direction.Right;
        }

        /// <summary>
        /// See <see cref="HasTrafficFlow"/>
        /// </summary>
        public override bool HasTrafficFlow
        {
            get
            {
                // Always true, so the route search in GpsCalculator splits a route here into one
                // copy per possible exit instead of extending it.
                return true;
            }
        }
      
        /// <summary>
        /// See <see cref="RoadSegmentType"/>
        /// </summary>
        public override RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.CrossRoads;
            }
        }
    }
}
