/*
 * Defines a corner segment whose starting directions are Down and Left, built from the pooled
 * corner prefab turned 90 degrees about z. It maps an entry direction to its exit direction. It
 * also gives a lane position for each direction, picked by the player's side of the road and
 * flipped while the selected car is overtaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Utilities;

namespace Assets.RoadSegments
{
    /// <summary>
    /// The left down turn road segment.
    /// </summary>
    public class LeftDownTurn : RoadSegment
    {
        /// <summary>
        /// Initilize a Left And Down Turn.
        /// </summary>
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("RoadCornerPrefab");
            // This rotation, 90 degrees here against 180 in LeftUpTurn, is what sets this corner
            // apart from the shared prefab.
            road.transform.Rotate(0f, 0f, 90f);

            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        /// <summary>
        /// See <see cref="GetStartingDirections"/>
        /// </summary>
        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Down;
            yield return Direction.Left;
        }
        
        /// <summary>
        /// See <see cref="RoadSegmentType"/>
        /// </summary>
        public override RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.Corner;
            }
        }

        /// <summary>
        /// See <see cref="GetFinishingDirection"/>
        /// </summary>
        public override Direction GetFinishingDirection(Direction startingDirection)
        {
            // Entering Up leaves Left, and entering Right leaves Down; any other direction,
            // including Down and Left, is returned unchanged.
            if (startingDirection == Direction.Up)
            {
                return Direction.Left;
            }

            if (startingDirection == Direction.Right)
            {
                return Direction.Down;
            }

            return startingDirection;
        }

        public override Vector3 GetPlayerPositionBaseOnDirection(Direction direction)
        {
			var sideOfRoad = Player.Current.SideOfRoad;
            // An overtaking selected car uses the opposite side's offsets.
            if ((RoadManager.SelectedCar != null) && (RoadManager.SelectedCar.IsOvertaking))
            {
                sideOfRoad = GetOpositeSideOfRoad(sideOfRoad);
            }

            // Offsets are 0.4 along x and/or z. For example, Up on the left side gives Position +
            // (-0.4, 0, -0.4), which is also the point for Left on the left side and for Down or
            // Right on the right side.
            switch (direction)
            {
                case Direction.Up:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(-0.4f, 0.0f, -0.4f);
                    }
                    return Position + new Vector3(0.4f, 0.0f, 0f);

                case Direction.Down:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(0.4f, 0.0f, 0.0f);
                    }
                    return Position + new Vector3(-0.4f, 0.0f, -0.4f);

                case Direction.Left:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(-0.4f, 0.0f, -0.4f);
                    }
                    return Position + new Vector3(0.0f, 0.0f, 0.4f);

                case Direction.Right:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(0.0f, 0.0f, 0.4f);
                    }
                    return Position + new Vector3(-0.4f, 0.0f, -0.4f);
            }

            // Reached only for a direction outside the four cases, and returns Position unchanged.
            return Position;
        }
    }
}
