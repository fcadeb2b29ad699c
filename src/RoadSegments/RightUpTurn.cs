/*
 * A corner road piece with travel directions Right and Up, built from the corner prefab turned 270
 * degrees. Entering while moving Left it leaves moving Up, and entering while moving Down it
 * leaves moving Right. Player positions mirror RightDownTurn's along Z, picking a 0.4-unit offset
 * by direction and side of road.
 */
using System.Collections.Generic;
using Assets.Utilities;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Assets.RoadSegments
{
    public class RightUpTurn : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("RoadCornerPrefab");
            // The rotation is applied before InitilizeRoadSegment places the pooled object.
            road.transform.Rotate(0, 0, 270);
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Right;
            yield return Direction.Up;
        }

        public override RoadSegmentType RoadSegmentType { get { return RoadSegmentType.Corner; } }

        public override Direction GetFinishingDirection(Direction startingDirection)
        {
            if (startingDirection == Direction.Left)
                return Direction.Up;

            if (startingDirection == Direction.Down)
                return Direction.Right;

            // Right and Up, the starting directions, are returned unchanged.
            return startingDirection;
        }

        public override Vector3 GetPlayerPositionBaseOnDirection(Direction direction)
        {
            SideOfRoad sideOfRoad = Player.Current.SideOfRoad;

            // Overtaking flips the side so the position is taken from the opposite lane.
            if (RoadManager.SelectedCar != null && RoadManager.SelectedCar.IsOvertaking)
                sideOfRoad = GetOpositeSideOfRoad(sideOfRoad);

            // Offsets used are (-0.4, 0, 0), (0.4, 0, 0.4) and (0, 0, -0.4); e.g. at (5, 0, 5)
            // moving Right on the Right side gives (5, 0, 4.6).
            if (direction == Direction.Up)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(-.4f, 0, 0f);

                return Position + new Vector3(.4f, 0, .4f);
            }

            if (direction == Direction.Down)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(.4f, 0, .4f);

                return Position + new Vector3(-.4f, 0, 0f);
            }

            if (direction == Direction.Left)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(0, 0f, -.4f);

                return Position + new Vector3(.4f, 0, .4f);
            }

            if (direction == Direction.Right)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(.4f, 0, .4f);

                return Position + new Vector3(0, 0, -.4f);
            }

            // Fallback for any Direction value outside the four handled ones.
            return Position;
        }
    }
}
