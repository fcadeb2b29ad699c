/*
 * Station 1 is always open and is entered from the road's left side through a zone of x 10.5 to 11
 * and z 12.5 to 15.5; a character at (10.7, 0, 14) can enter.
 */
using System.Linq;
using Assets.RoadSegments;
using UnityEngine;

namespace Assets.Trains
{
    public class TrainStation1 : TrainStation
    {
        public override int StationNumber { get { return 1; } }
        public override bool IsOpen { get { return true; } }

        public override float MinX { get { return 10.5f; } }
        public override float MaxX { get { return 11f; } }
        public override float MinY { get { return 12.5f; } }
        public override float MaxY { get { return 15.5f; } }
        public override SideOfRoad BuildingAccessSideOfRoad { get { return SideOfRoad.Left; } }
        /// <summary>
        /// Null when no usable segment sits at (11, 0, 14).
        /// </summary>
        public override RoadSegment PlayersStartingRoadSegment { get { return RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(11, 0, 14)); } }
    }
}
