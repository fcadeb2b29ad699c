/*
 * Base for a building the player walks into from the road and back out of; each subclass supplies
 * the enter zone, the open flag, the road side and segment to return to, and hooks for each stage.
 * EnterPlatform pauses the RoadManager timer and walks the character along PathToPlatform, ending
 * in PlayerReachedPlatform. LeavePlatform walks PathFromPlatform, ending in WalkPlayerToRoad,
 * which resumes the timer and puts the character back on the road.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.RoadSegments;
using DG.Tweening;
using SWS;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Trains
{
    public abstract class InteractableBuilding : MonoBehaviour
    {
        #region Paths
        public PathManager PathToPlatform;
        public PathManager PathFromPlatform;

        #endregion Paths

        public abstract float MinX { get; }
        public abstract float MaxX { get; }
        public abstract float MinY { get; }
        public abstract float MaxY { get; }
        public abstract bool IsOpen { get; }
        /// <summary>
        /// The rectangle spans world x against world z, so MinY and MaxY bound z. Rect.Contains
        /// counts the min edges as inside and the max edges as outside.
        /// </summary>
        private Rect EnterZone { get { return new Rect(MinX, MinY, MaxX - MinX, MaxY - MinY); } }
        public bool PlayerCanEnter
        {
            get
            {
                return (IsOpen &&
                    (EnterZone.Contains(new Vector2(RoadManager.Character.Position.x, RoadManager.Character.Position.z))));
            }
        }
        /// <summary>
        /// Positions are copied first because writing in place would overwrite entries not yet
        /// read; waypoints A, B, C become C, B, A.
        /// </summary>
        public void ReversePath(PathManager path)
        {
            var originalOrder = new Vector3[path.waypoints.Length];
            for (int i = 0; i < path.waypoints.Length; i++)
            {
                originalOrder[i] = path.waypoints[i].position;
            }
            for (int i = 0; i < path.waypoints.Length; i++)
            {
                path.waypoints[i].position = originalOrder[originalOrder.Length - 1 - i];
            }
        }
        public abstract void Initialize();
        public abstract void WalkingToPlatform();
        public abstract void ReachedPlatform();
        public abstract void LeavingPlatform();
        public abstract SideOfRoad BuildingAccessSideOfRoad { get; }
        public abstract RoadSegment PlayersStartingRoadSegment { get; }

        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Builds one event per waypoint, each with an empty listener, then swaps the last one's
        /// listener for actionAtEndOfPath, so the action runs when the character reaches the final
        /// waypoint. The path needs at least one waypoint, or ElementAt(-1) throws, and it must be
        /// registered in WaypointManager.Paths under its GameObject name.
        /// </summary>
        public void AttachPlayerToSplineMoveWithEvent(PathManager path, Action actionAtEndOfPath)
        {
            RoadManager.Character.SetAsWalking();

            var pathCount = path.GetWaypointCount();
            RoadManager.Character.SplineMove.events = new List<UnityEvent>(pathCount - 1);
            for (var i = 0; i < pathCount; i++)
            {
                var @event = new UnityEvent();
                @event.AddListener(() => { });
                RoadManager.Character.SplineMove.events.Add(@event);
            }

            var lastPathEvent = RoadManager.Character.SplineMove.events.ElementAt(pathCount - 1);
            lastPathEvent.RemoveAllListeners();
            lastPathEvent.AddListener(() =>
            {
                actionAtEndOfPath();
            });

            RoadManager.Character.SplineMove.speed = .5f;
            RoadManager.Character.SplineMove.moveToPath = true;
            RoadManager.Character.SplineMove.lockRotation = AxisConstraint.X;
            RoadManager.Character.SplineMove.loopType = SWS.splineMove.LoopType.none;
            RoadManager.Character.SplineMove.SetPath(SWS.WaypointManager.Paths[path.name]);
        }

        public virtual void WalkPlayerToRoad()
        {
            RoadManager.ResumeTimer();
            // The character is placed at the end of PathFromPlatform and then walked to the
            // segment's position for its starting direction. Direction, segment and roadside state
            // are set only on arrival.
            var destination = PathFromPlatform.waypoints.Last().position;
            RoadManager.Character.SetPosition(destination);
            var startingDirection = PlayersStartingRoadSegment.GetStartingDirectionBasedOnSideOfRoad(BuildingAccessSideOfRoad);
            RoadManager.Character.MakeCharacterWalkToLocation(PlayersStartingRoadSegment.GetPlayerPositionBaseOnDirection(startingDirection), () =>
            {
                RoadManager.Character.SetCharacterDirection(startingDirection);
                RoadManager.Character.SetStartingRoadSegment(PlayersStartingRoadSegment, false);
                RoadManager.Character.SetAsAtRoadSide();
            });
        }

        public void EnterPlatform()
        {
            // Nothing happens when the building is closed or the character stands outside the
            // enter zone.
            if (PlayerCanEnter)
            {
                RoadManager.PauseTimer();
                WalkingToPlatform();
                RoadManager.Character.SetAsWalkingToFromPlatform();
                AttachPlayerToSplineMoveWithEvent(PathToPlatform, PlayerReachedPlatform);
            }
        }

        public void PlayerReachedPlatform()
        {
            RoadManager.Character.SetAsNotWalking();
            RoadManager.Character.SetPosition(PathToPlatform.waypoints.Last().transform.position);

            ReachedPlatform();
        }

        public void LeavePlatform()
        {
            LeavingPlatform();
            RoadManager.Character.SetAsWalkingToFromPlatform();
            AttachPlayerToSplineMoveWithEvent(PathFromPlatform, WalkPlayerToRoad);
        }
    }
}
