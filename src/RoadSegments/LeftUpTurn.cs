/*
 * Defines a corner segment whose starting directions are Left and Up, built from the pooled corner
 * prefab rotated 180 degrees about z. It maps an entry direction to its exit. It also gives a lane
 * position for each direction, chosen by the player's side of the road and swapped while the
 * selected car is overtaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Utilities;

namespace Assets.RoadSegments
{
    /// <summary>
    /// The left up turn road segment.
    /// </summary>
    public class LeftUpTurn : RoadSegment
    {
        /// <summary>
        /// Initilize a Left And Up Turn.
        /// </summary>
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("RoadCornerPrefab");
            // Only this rotation, 180 degrees against 90 in LeftDownTurn, tells this corner apart
            // from the same prefab.
            road.transform.Rotate(0.0f, 0.0f, 180f);
            
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        /// <summary>
        /// See <see cref="GetStartingDirections"/>
        /// </summary>
        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Left;
            yield return Direction.Up;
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
            // Entering Down leaves Left, and entering Right leaves Up; Left, Up and any other
            // value come back unchanged.
            if (startingDirection == Direction.Down)
            {
                return Direction.Left;
            }

            if (startingDirection == Direction.Right)
            {
                return Direction.Up;
            }

            return startingDirection;
        }

        public override Vector3 GetPlayerPositionBaseOnDirection(Direction direction)
        {
			var sideOfRoad = Player.Current.SideOfRoad;
			// Overtaking by the selected car swaps the side, so it takes the other lane's offsets.
			if ((RoadManager.SelectedCar != null) && (RoadManager.SelectedCar.IsOvertaking))
			{
				sideOfRoad = GetOpositeSideOfRoad(sideOfRoad);
			}

            // The shared diagonal offset here is (-0.4, 0, 0.4). Up or Right on the left side and
            // Down or Left on the right side all return Position + (-0.4, 0, 0.4).
            switch (direction)
            {
                case Direction.Up:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(-0.4f, 0.0f, 0.4f);
                    }
					return Position + new Vector3(0.4f, 0.0f, 0f);

                case Direction.Down:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(0.4f, 0.0f, 0.0f);
                    }
					return Position + new Vector3(-0.4f, 0.0f, 0.4f);

                case Direction.Left:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(0.0f, 0.0f, -0.4f);
                    }
					return Position + new Vector3(-0.4f, 0.0f, 0.4f);

                case Direction.Right:
                    if (sideOfRoad == Assets.SideOfRoad.Left)
                    {
                        return Position + new Vector3(-0.4f, 0.0f, 0.4f);
                    }
					return Position + new Vector3(0.0f, 0.0f, -0.4f);
            }

            // Any direction outside the four cases falls through to Position itself.
            return Position;
        }
    }
}
