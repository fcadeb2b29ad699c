/*
 * Describes an area of the road map that opens at a given player level. Subclasses supply the
 * layout, segments, toll segments and camera pose, and the shared code compares the player's level
 * with the requirement. UpdateTollSegments adds the area's segments to RoadManager's list or
 * removes them as that comparison changes, and it opens or closes the toll booths. The requirement
 * text is placed 2 units above a toll segment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.RoadSegments
{
    /// <summary>
    /// Expanding the maze when the player reaches a certain level.
    /// </summary>
    public abstract class MazeExpansion
    {
        public abstract string[,] Maze { get; }

        public abstract Vector2 LayoutStartingPoint { get; }

        public abstract IEnumerable<RoadSegment> RoadSegments { get; set; }

        public abstract IEnumerable<RoadSegment> TollSegments { get; }

        public abstract RoadArea RoadArea { get; }

        public abstract IEnumerable<RoadSegment> JoiningRoadSegments { get; }

        public abstract Vector3 OpeningCameraPosition { get; }

        public abstract Quaternion OpeningCameraRotation { get; }

        public abstract int PlayerLevelRequiredToOpen { get; }

        public bool IsOpen
        {
            get
            {
                // Recomputed on each read, so it follows level changes at once; e.g. level 5
                // against a requirement of 5 is open.
                return Player.Current.PlayerLevel >= PlayerLevelRequiredToOpen;
            }
        }

        public void UpdateTollSegments()
        {
            // Reset on every call, so it is true only after the call in which a closed toll
            // segment first met the level. A closing branch later in the same loop sets it back to
            // false.
            HasJustOpened = false;

            foreach (var tollSegment in TollSegments)
            {
                if (tollSegment.IsOpen == false && IsOpen)
                {
                    HasJustOpened = true;

                    // Open the segments.
                    RoadManager.RoadSegments.AddRange(RoadSegments);
                    tollSegment.IsOpen = IsOpen;

                    foreach (var tollBooth in tollSegment.TollBooths)
                    {
                        tollBooth.Open();
                    }
                }

                if (tollSegment.IsOpen && IsOpen == false)
                {
                    HasJustOpened = false;

                    // Close the segments.
                    foreach (var roadSegment in RoadSegments)
                    {
                        RoadManager.RoadSegments.Remove(roadSegment);
                    }

                    tollSegment.IsOpen = false;

                    foreach (var tollBooth in tollSegment.TollBooths)
                    {
                        tollBooth.Close();
                    }
                }

                // First() throws on an empty sequence, so every toll segment needs at least one
                // booth. The canvas is updated for open and closed segments alike.
                var tollBoothFirst = tollSegment.TollBooths.First();
                tollBoothFirst.TollBoothScript.UpdateCanvas(tollSegment.Position, PlayerLevelRequiredToOpen);
            }
        }

        public void SetRequirementCanvasPosition(Text text, GameObject canvas)
        {
            // Each toll segment overwrites the same text and canvas, so the last one sets the
            // final position; e.g. a segment at (4, 0, 7) puts the canvas at (4, 2, 7).
            foreach (var tollSegment in TollSegments)
            {
                text.text = OpenRequirementString;
                canvas.transform.position = tollSegment.Position + new Vector3(0.0f, 2f, 0.0f);
            }
        }

        /// <summary>
        /// Has this just opened.
        /// </summary>
        public bool HasJustOpened { get; private set; }

        /// <summary>
        /// Returns the string stating what is requrired if necessary.
        /// </summary>
        public string OpenRequirementString
        {
            get
            {
                if (IsOpen)
                {
                    return "Open";
                }

                // e.g. a requirement of 3 gives "Reach player level 3 to open".
                return string.Format("Reach player level {0} to open", PlayerLevelRequiredToOpen);
            }
        }
    }

}
