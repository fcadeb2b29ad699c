/*
 * Station 2 is open only while the named expansion is open. Its bounds come from the Min and Max
 * overrides, and its PlayersStartingRoadSegment is the usable segment at (23, 0, -23), or null.
 */
using Assets.RoadSegments;
using System.Linq;
using UnityEngine;

namespace Assets.Trains.Stations
{
    class TrainStation2 : TrainStation
    {
        public override int StationNumber => 2;

        public override bool IsOpen => RoadManager.IsExpansionOpen("Assets.RoadSegments.CentralParkExpansion");
        public override float MinX => 21.5f;

        public override float MaxX => 23.5f;

        public override float MinY => -23.5f;

        public override float MaxY => -23f;

        public override SideOfRoad BuildingAccessSideOfRoad => SideOfRoad.Left;

        public override RoadSegment PlayersStartingRoadSegment => RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(23, 0, -23));
    }
}
