/*
 * A corner road piece whose travel directions are Down and Right. A vehicle entering while moving
 * Up leaves moving Right, and one entering while moving Left leaves moving Down. The player
 * position is the tile position shifted 0.4 units toward a lane chosen by direction and side of
 * road.
 */
using System.Collections.Generic;
using Assets.Utilities;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Assets.RoadSegments
{
    public class RightDownTurn : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            // The corner prefab is used as pooled, without the 270-degree Z rotation RightUpTurn
            // applies.
            var road = ObjectPool.GetObject("RoadCornerPrefab");
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Down;
            yield return Direction.Right;
        }

        public override RoadSegmentType RoadSegmentType { get { return RoadSegmentType.Corner; } }

        /// <summary>
        /// Any other starting direction, such as Down or Right, passes through unchanged.
        /// </summary>
        public override Direction GetFinishingDirection(Direction startingDirection)
        {
            if (startingDirection == Direction.Up)
                return Direction.Right;

            if (startingDirection == Direction.Left)
                return Direction.Down;

            return startingDirection;
        }

        public override Vector3 GetPlayerPositionBaseOnDirection(Direction direction)
        {
            SideOfRoad sideOfRoad = Player.Current.SideOfRoad;

            // While the selected car is overtaking, the side is flipped so the position comes from
            // the opposite lane.
            if (RoadManager.SelectedCar != null && RoadManager.SelectedCar.IsOvertaking)
                sideOfRoad = GetOpositeSideOfRoad(sideOfRoad);

            // Only three offsets occur: (-0.4, 0, 0), (0.4, 0, -0.4) and (0, 0, 0.4); e.g. at (5,
            // 0, 5) moving Up on the Left side gives (4.6, 0, 5).
            if (direction == Direction.Up)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(-.4f, 0, 0f);

                return Position + new Vector3(.4f, 0, .4f * -1);
            }

            if (direction == Direction.Down)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(.4f, 0, .4f * -1);

                return Position + new Vector3(-.4f, 0, 0f);
            }

            if (direction == Direction.Left)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(.4f, 0, .4f * -1);

                return Position + new Vector3(0, 0, .4f);
            }

            if (direction == Direction.Right)
            {
                if (sideOfRoad == SideOfRoad.Left)
                    return Position + new Vector3(0, 0f, .4f);

                return Position + new Vector3(.4f, 0, .4f * -1);
            }

            // Reached only for a Direction value other than the four handled.
            return Position;
        }
    }
}
