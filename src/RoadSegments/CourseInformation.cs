/*
 * Builds the ordered list of points a car follows through one road segment, from the direction it
 * is moving in and the direction it leaves by. The constructor stores both directions and both
 * segments, then calls SetWayPoints, which makes a fresh list and fills it from one of two tables.
 * The left table reads the segment's End positions and the right table its Start positions. The
 * table is chosen by the player's side of the road, swapped when the car is overtaking. A course
 * that keeps its direction gets one point, and a turn gets a middle point followed by an end or
 * start point.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.RoadSegments
{
    /// <summary>
    /// Information about a single course through a road segment.
    /// </summary>
    public class CourseInformation
    {
        /// <summary>
        /// The list of way points to follow.
        /// </summary>
        public List<Vector3> WayPoints { get; set; }

        /// <summary>
        /// Which direction are we moving through the segment.
        /// </summary>
        public Direction CurrentDirection { get; private set; }

        /// <summary>
        /// Direction the car leaves the segment by; both waypoint tables branch on it together with
        /// CurrentDirection.
        /// </summary>
        public Direction DesinationDirection { get; private set; }

        /// <summary>
        /// Get the current road segment this course information is on.
        /// </summary>
        public RoadSegment CurrentRoadSegment { get; private set; }

        /// <summary>
        /// Get the destination road segment.
        /// </summary>
        public RoadSegment DestinationRoadSegment { get; private set; }

        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public CourseInformation()
        {
            
        }

        /// <summary>
        /// Constructor;
        /// </summary>
        public CourseInformation(Direction currentDirection, Direction destinationDirection, RoadSegment destinationRoadSegment, RoadSegment currentRoadSegment, bool isCarOvertaking)
        {
            // All four properties are assigned before SetWayPoints runs, because both tables read
            // CurrentDirection, DesinationDirection and CurrentRoadSegment.
            CurrentDirection = currentDirection;
            DestinationRoadSegment = destinationRoadSegment;
            CurrentRoadSegment = currentRoadSegment;
            DesinationDirection = destinationDirection;
            SetWayPoints(isCarOvertaking);
        }

        /// <summary>
        /// Is this direction information designated as a u-turn course.
        /// </summary>
        public bool IsUTurnCourse { get; set; } 

        /// <summary>
        /// Set up the way points in open
        /// </summary>
        private void SetWayPointsForLeft()
        {
            // Each check tests a single direction, so only one outer branch and at most one inner
            // check can match. Pairs not listed, such as moving Up with a Down destination, add
            // nothing and leave the list empty.
            if (CurrentDirection == Direction.Up)
            {
                if (DesinationDirection == Direction.Up)
                {
                    WayPoints.Add(CurrentRoadSegment.LeftSideEndPosition);
                }

                if (DesinationDirection == Direction.Left)
                {
                    // Turns add the middle point first, so it comes before the exit point; e.g. Up
                    // to Left yields [LeftSideMiddlePosition, BottomSideEndPosition].
                    WayPoints.Add(CurrentRoadSegment.LeftSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.BottomSideEndPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.TopSideEndPosition);
                }
            }

            else if (CurrentDirection == Direction.Down)
            {
                if (DesinationDirection == Direction.Left)
                {       
                    WayPoints.Add(CurrentRoadSegment.BottomSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.BottomSideEndPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.RightSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.TopSideEndPosition);
                }


                // Keeping the same direction adds one point only; moving Down ends at
                // RightSideEndPosition in this table.
                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.RightSideEndPosition);
                }
            }

            else if (CurrentDirection == Direction.Left)
            {
                if (DesinationDirection == Direction.Left)
                {
                    WayPoints.Add(CurrentRoadSegment.BottomSideEndPosition);
                }

                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.BottomSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.RightSideEndPosition);
                }

                if (DesinationDirection == Direction.Up)
                {
                    WayPoints.Add(CurrentRoadSegment.LeftSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.LeftSideEndPosition);
                }
            }

            else if (CurrentDirection == Direction.Right)
            {
                if (DesinationDirection == Direction.Up)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.LeftSideEndPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideEndPosition);
                }

                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.RightSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.RightSideEndPosition);
                }
            }
        }

        /// <summary>
        /// Set up the way points in open
        /// </summary>
        private void SetWayPointsForRight()
        {
            // Mirrors SetWayPointsForLeft, but it takes Start positions instead of End ones and
            // the middle points swap sides. For example, Up to Up gives RightSideStartPosition
            // here, where the left table gives LeftSideEndPosition.
            if (CurrentDirection == Direction.Up)
            {
                if (DesinationDirection == Direction.Up)
                {
                    WayPoints.Add(CurrentRoadSegment.RightSideStartPosition);
                }

                if (DesinationDirection == Direction.Left)
                {
                    WayPoints.Add(CurrentRoadSegment.RightSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.TopSideStartPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.BottomSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.BottomSideStartPosition);
                }
            }

            else if (CurrentDirection == Direction.Down)
            {
                if (DesinationDirection == Direction.Left)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.TopSideStartPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.LeftSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.BottomSideStartPosition);
                }


                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.LeftSideStartPosition);
                }
            }

            else if (CurrentDirection == Direction.Left)
            {
                if (DesinationDirection == Direction.Left)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideStartPosition);
                }

                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.TopSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.LeftSideStartPosition);
                }

                if (DesinationDirection == Direction.Up)
                {
                    // Right-table turns likewise pass a middle point before the start point; e.g.
                    // Left to Up gives [RightSideMiddlePosition, RightSideStartPosition].
                    WayPoints.Add(CurrentRoadSegment.RightSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.RightSideStartPosition);
                }
            }

            else if (CurrentDirection == Direction.Right)
            {
                if (DesinationDirection == Direction.Up)
                {
                    WayPoints.Add(CurrentRoadSegment.BottomSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.RightSideStartPosition);
                }

                if (DesinationDirection == Direction.Right)
                {
                    WayPoints.Add(CurrentRoadSegment.BottomSideStartPosition);
                }

                if (DesinationDirection == Direction.Down)
                {
                    WayPoints.Add(CurrentRoadSegment.LeftSideMiddlePosition);
                    WayPoints.Add(CurrentRoadSegment.LeftSideStartPosition);
                }
            }
        }

        /// <summary>
        /// Set the WayPoints;
        /// </summary>
        public void SetWayPoints(bool isCarOvertaking)
        {
            // A new list replaces any previous one, so calling this again rebuilds the course
            // instead of appending to it.
            WayPoints = new List<Vector3>();

			// The player's side is flipped when overtaking, so the left table is used for Left
			// without overtaking or for Right with overtaking. For example, side Right with
			// isCarOvertaking true uses the left table, and side Right without overtaking uses the
			// right table.
			if ((!isCarOvertaking && Player.Current.SideOfRoad == Assets.SideOfRoad.Left) || 
                (isCarOvertaking && Player.Current.SideOfRoad == Assets.SideOfRoad.Right))
            {
                SetWayPointsForLeft();
            }
            else
            {
                SetWayPointsForRight();   
            }
        }
    }
}
