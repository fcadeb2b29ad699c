/*
 * Helipad number 2: fixed bounds, always open, reached from the left side of the road, with the
 * player's start on the usable road segment at (42, 0, 19).
 */
using System.Linq;

namespace Assets.Helicopter.Helipads
{
    public class Helipad2 : Helipad
    {
        public override int HelipadNumber
        {
            get { return 2; }
        }

        /// <summary>
        /// X bounds run from 41.5 to 42.5, a span of 1.
        /// </summary>
        public override float MinX
        {
            get
            {
                return 41.5f;
            }
        }

        public override float MaxX
        {
            get
            {
                return 42.5f;
            }
        }

        /// <summary>
        /// Y bounds run from 18.5 to 18.75, a strip 0.25 wide.
        /// </summary>
        public override float MinY
        {
            get
            {
                return 18.5f;
            }
        }

        public override float MaxY
        {
            get
            {
                return 18.75f;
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
            get { return RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new UnityEngine.Vector3(42, 0, 19)); }
        }
    }
}
