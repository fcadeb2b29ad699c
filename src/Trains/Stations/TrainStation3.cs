/*
 * Station 3 is open only while the named expansion is open. Its bounds come from the Min and Max
 * overrides, and its PlayersStartingRoadSegment is the usable segment at (57, 0, 16), or null.
 */
using Assets.RoadSegments;
using System.Linq;
using UnityEngine;

namespace Assets.Trains.Stations
{
    public class TrainStation3 : TrainStation
    {
        public override int StationNumber => 3;

        public override bool IsOpen => RoadManager.IsExpansionOpen("Assets.RoadSegments.OldTownExpansion");
        public override float MinX => 57.3f;

        public override float MaxX => 57.5f;

        public override float MinY => 15.5f;

        public override float MaxY => 18.5f;

        public override SideOfRoad BuildingAccessSideOfRoad => SideOfRoad.Right;

        public override RoadSegment PlayersStartingRoadSegment => RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(57, 0, 16));
    }
}
