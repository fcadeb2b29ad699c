/*
 * Helipad number 1: fixed bounds, always open, reached from the left side of the road, with the
 * player's start on the usable road segment at (15, 0, -18).
 */
using System.Linq;

namespace Assets.Helicopter.Helipads
{
    public class Helipad1 : Helipad
    {
        public override int HelipadNumber
        {
            get { return 1; }
        }

        /// <summary>
        /// X bounds run from 14.5 to 14.75, a strip 0.25 wide.
        /// </summary>
        public override float MinX
        {
            get
            {
                return 14.5f;
            }
        }

        public override float MaxX
        {
            get
            {
                return 14.75f;
            }
        }

        /// <summary>
        /// Y bounds run from -19.5 to -17.5, a span of 2.
        /// </summary>
        public override float MinY
        {
            get
            {
                return -19.5f;
            }
        }

        public override float MaxY
        {
            get
            {
                return -17.5f;
            }
        }

        public override bool IsOpen
        {
            get { return true; }
        }

        public override SideOfRoad BuildingAccessSideOfRoad
        {
            get { return SideOfRoad.Left; }
        }

        public override RoadSegments.RoadSegment PlayersStartingRoadSegment
        {
            // Searched on every read and matched with Vector3's == operator. The result is null
            // when no usable segment sits at that position.
            get { return RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new UnityEngine.Vector3(15, 0, -18)); }
        }
    }
}
