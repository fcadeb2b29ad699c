/*
 * Helipad number 3, always open, with its building reached from the left side of the road; the X
 * and Y bounds and the start segment are fixed values given to the Helipad base.
 */
using Assets.RoadSegments;
using System.Linq;
using UnityEngine;

namespace Assets.Helicopter.Helipads
{
    public class Helipad3 : Helipad
    {
        public override int HelipadNumber
        {
            get
            {
                return 3;
            }
        }

        public override float MinX
        {
            get
            {
                return 22.5f;
            }
        }

        public override float MaxX
        {
            get
            {
                return 23f;
            }
        }

        public override float MinY
        {
            get
            {
                return 18;
            }
        }

        public override float MaxY
        {
            get
            {
                return 20;
            }
        }

        public override bool IsOpen
        {
            get
            {
                return true;
            }
        }

        public override SideOfRoad BuildingAccessSideOfRoad => SideOfRoad.Left;

        /// <summary>
        /// Re-evaluated on each access; yields null when no usable segment lies at (23, 0, 19),
        /// with Unity's Vector3 equality allowing tiny float differences.
        /// </summary>
        public override RoadSegment PlayersStartingRoadSegment => RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(23, 0, 19));
    }
}
