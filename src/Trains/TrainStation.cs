/*
 * Station building with an inner and an outer platform joined by a bridge path. Initialize
 * registers the station with TrainStationManager, and trains add and remove themselves in
 * TrainsInStation as they stop and leave. One bridge PathManager serves both directions:
 * m_BridgeSideOfStation records which side it currently starts from, and SwitchPlatoform and
 * GetOutOfTrain reverse it whenever the character stands on the other side.
 */
using Assets.RoadSegments;
using Assets.Trains.Stations;
using SWS;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Trains
{
    public abstract class TrainStation : InteractableBuilding
    {
        public abstract int StationNumber { get; }
        /// <summary>
        /// Side the bridge path currently starts from. It must flip together with every ReversePath
        /// call to stay in step.
        /// </summary>
        private SideOfStation m_BridgeSideOfStation;
        
        public PathManager PathAcrossBridgeToPlatform;

        public List<Train> TrainsInStation;
        #region methods
        public override void Initialize()
        {
            // Starts as Inner, so the bridge path as placed is taken to run from the inner
            // platform.
            m_BridgeSideOfStation = SideOfStation.Inner;
            TrainsInStation = new List<Train>();
            TrainStationManager.Current.AddStation(this);
        }

        public bool HasTrainInStation => TrainsInStation.Any();
       
        public void AddTrainCarrageToStation(Train carrage)
        {
            TrainsInStation.Add(carrage);
        }
        public void RemoveTrainCarrageFromStation(Train carrage)
        {
            TrainsInStation.Remove(carrage);
        }

        public override void WalkingToPlatform()
        {
            RoadManager.Character.SetSelectedTrainStation(this);
        }

        public override void ReachedPlatform()
        {
            // Reaching the platform from the road always puts the character on the inner side.
            RoadManager.Character.SideOfStation = SideOfStation.Inner;
            RoadManager.Character.SetAsAtPlatform();
        }

        public override void LeavingPlatform()
        {
            RoadManager.Character.SetSelectedTrainStation(this);
        }

        public void SwitchPlatoform()
        {
            if (PathAcrossBridgeToPlatform != null)
            {
                // Example: the path starts Inner and the character is Outer, so the side flips to
                // Outer and the path is reversed. On arrival the character is set to Inner at the
                // path's last waypoint.
                if (RoadManager.Character.SideOfStation != m_BridgeSideOfStation)
                {
                    m_BridgeSideOfStation = GetOppositeSideOfStation(m_BridgeSideOfStation);
                    ReversePath(PathAcrossBridgeToPlatform);
                }
                RoadManager.Character.SetAsWalking();
                RoadManager.Character.SetAsWalkingToFromPlatform();

                AttachPlayerToSplineMoveWithEvent(PathAcrossBridgeToPlatform, () =>
                 {

                     RoadManager.Character.SideOfStation = GetOppositeSideOfStation(m_BridgeSideOfStation);
                     RoadManager.Character.SetAsNotWalking();
                     RoadManager.Character.SetAsAtPlatform();
                     RoadManager.Character.SetPosition(PathAcrossBridgeToPlatform.waypoints.Last().transform.position);
                 });
            }
        }

        public void GetInTrain()
        {

            // Only a train stopped on the character's side can be boarded. The first such train is
            // used, and its Carriage is passed on with this station's number.
            if (TrainsInStation.Any(t => t.SideOfStation == RoadManager.Character.SideOfStation))
            {
                //at this point if there are more then two trains  could be a bug
                RoadManager.Character.GetInTrain(TrainsInStation.First(t => t.SideOfStation == RoadManager.Character.SideOfStation).Carriage, StationNumber);
            }

        }

        

        public void GetOutOfTrain()
        {
            // Inner-side passengers get out at the end of PathToPlatform. Outer-side passengers
            // get out at the start of the bridge path, after it has been turned to begin on their
            // side.
            if (RoadManager.Character.SideOfStation == SideOfStation.Inner)
            {
                RoadManager.Character.GetOutOfTrain(PathToPlatform.waypoints.Last().position, this);
            }
            else
            {

                if (RoadManager.Character.SideOfStation != m_BridgeSideOfStation)
                {
                    m_BridgeSideOfStation = GetOppositeSideOfStation(m_BridgeSideOfStation);
                    ReversePath(PathAcrossBridgeToPlatform);
                }

                RoadManager.Character.GetOutOfTrain(PathAcrossBridgeToPlatform.waypoints.First().position, this);
            }
        }

        private SideOfStation GetOppositeSideOfStation(SideOfStation currentSideOfStation)
        {
            if (currentSideOfStation == SideOfStation.Inner)
            {
                return SideOfStation.Outer;
            }

            return SideOfStation.Inner;
        }

        #endregion
    }
}
