/*
 * Helipad number 4, always open, with left-side building access; besides its fixed bounds, it
 * overrides how the player walks off the pad and pauses the road timer when the platform is left.
 */
using Assets.RoadSegments;
using System.Linq;
using UnityEngine;

namespace Assets.Helicopter.Helipads
{
    class Helipad4 : Helipad
    {
        public override int HelipadNumber { get { return 4; } }
        public override float MinX { get { return 55.5f; } }
        public override float MaxX { get { return 56.7f; } }
        public override float MinY { get { return -17.6f; } }
        public override float MaxY { get { return -16.6f; } }
        public override bool IsOpen
        {
            get
            {
                return true;
            }
        }

        public override SideOfRoad BuildingAccessSideOfRoad => SideOfRoad.Left;

        public override RoadSegment PlayersStartingRoadSegment => RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(23, 0, 19));

        public override void WalkPlayerToRoad()
        {
            // Last throws if PathFromPlatform has no waypoints; the character is placed on the
            // final waypoint before walking a fixed last leg, and a callback that calls
            // SetAsInPark is handed to that walk.
            var lastWaypointPosition = PathFromPlatform.waypoints.Last().position;
            RoadManager.Character.SetPosition(lastWaypointPosition);
            RoadManager.Character.MakeCharacterWalkToLocation(new Vector3(56.191f, 0, -17.220f), () => RoadManager.Character.SetAsInPark());
        }

        public override void LeavingPlatform()
        {
            RoadManager.PauseTimer();
        }
    }
}
