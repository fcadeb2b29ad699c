/*
 * Describes one maze expansion of the road network: its layout grid, the player level that unlocks
 * it, where its layout starts, the existing segments it joins and the opening camera view.
 * TollSegments filters RoadSegments on every read, so RoadSegments must be set before TollSegments
 * is used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.RoadSegments
{
    public class CentralParkExpansion : MazeExpansion
    {
        public override string[,] Maze
        {
            get { return MazeType.CenrtalPark; }
        }

        public override int PlayerLevelRequiredToOpen
        {
            get { return 15; }
        }

        public override Vector2 LayoutStartingPoint
        {
            get
            {
                // The start is x 0 and y minus (rows - 1), so a grid of 10 rows starts at (0, -9).
                return new Vector2(0, -(Maze.GetLength(0) - 1));
            }
        }

        public override IEnumerable<RoadSegment> RoadSegments { get; set; }

        public override IEnumerable<RoadSegment> TollSegments
        {
            get { return RoadSegments.Where(r => r.IsToll); }
        }

        public override RoadArea RoadArea
        {
            get { return RoadArea.SouthCity; }
        }

        public override IEnumerable<RoadSegment> JoiningRoadSegments
        {
            get
            {
                // Each lookup yields null when no segment sits at that position, so callers always
                // get two entries and must handle nulls.
                yield return RoadManager.RoadSegments.FirstOrDefault(r => r.Position == new Vector3(13, 0, 1));
                yield return RoadManager.RoadSegments.FirstOrDefault(r => r.Position == new Vector3(29, 0, 1));
            }
        }

        public override Vector3 OpeningCameraPosition
        {
            get { return new Vector3(31.62831f, 0.3971934f, -9.31949f); }
        }

        public override Quaternion OpeningCameraRotation
        {
            get { return Quaternion.Euler(new Vector3(-2.625f, -25.285f, 0f)); }
        }
    }
}
