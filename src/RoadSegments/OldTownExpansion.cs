/*
 * Describes the Old Town area as a maze expansion: its layout grid, the player level needed to
 * open it and where its grid sits relative to the main maze. It also picks out its toll segments,
 * finds the two main-road segments it joins onto, and sets the camera pose used when it opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Assets.RoadSegments
{
    public class OldTownExpansion : MazeExpansion
    {
        public override string[,] Maze
        {
            get
            {
                return MazeType.OldTown;
            }
        }

        public override int PlayerLevelRequiredToOpen
        {
            get
            {
                return 20;
            }
        }

        public override Vector2 LayoutStartingPoint
        {
            get
            {
                // X is the Old Town column count minus 3; Y is how many more rows the main maze
                // has than Old Town, e.g. 30 main rows and 10 Old Town rows give Y = 20.
                return new Vector2(MazeType.OldTown.GetLength(1) - 3, MazeType.MainMaze.GetLength(0) - Maze.GetLength(0));
            }
        }

        public override IEnumerable<RoadSegment> RoadSegments
        {
            get; set;
        }

        public override IEnumerable<RoadSegment> TollSegments 
        {
            get
            {
                // Filters RoadSegments lazily, so RoadSegments must be assigned before this is
                // enumerated, or Where throws.
                return RoadSegments.Where(r => r.IsToll);
            }
        }

        public override RoadArea RoadArea
        {
            get
            {
                return RoadArea.OldTown;
            }
        }

        public override IEnumerable<RoadSegment> JoiningRoadSegments
        {
            get
            {
                // Each lookup runs only when the caller enumerates, and yields null when no
                // main-road segment sits at that position; Unity's Vector3 == compares within a
                // tiny tolerance.
                yield return RoadManager.RoadSegments.FirstOrDefault(r => r.Position == new Vector3(32, 0, 9));
                yield return RoadManager.RoadSegments.FirstOrDefault(r => r.Position == new Vector3(32, 0, 26));
            }
        }

        public override Vector3 OpeningCameraPosition
        {
            get
            {
                // Half a unit back along X from, and half a unit above, the first joining segment
                // at (32, 0, 9).
                return new Vector3(31.5f, .5f, 9);
            }
        }

        public override Quaternion OpeningCameraRotation
        {
            get
            {
                return Quaternion.Euler(new Vector3(7.509f, 60, 0));
            }
        }
    }
}
