/*
 * Abstract building that the player walks to in order to board a helicopter. It owns a take-off
 * waypoint path, a landing waypoint path, the helicopter tied to the pad, and a spawn point 4.5
 * units above the pad. Subclasses supply the pad number, its bounds and its road data. Reaching
 * the pad spawns a pooled helicopter if none is tied to it; that helicopter flies the landing
 * path, and HelicopterLanded records it. The flight-mode field decides which path
 * AttachPlayerToSplineMoveWithEvent assigns, so callers set the mode right before attaching, as
 * TakeOff and SetAsDestinationHelipad do. Initialize registers the pad, and any starting
 * helicopter, with HelipadManager.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.RoadSegments;
using Assets.Trains;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Helicopter
{
    public abstract class Helipad : InteractableBuilding
    {
        public abstract int HelipadNumber { get; }

#pragma warning disable 0649
        public SWS.PathManager TakeOffFlightPath;
        public SWS.PathManager LandingFlightPath;
        /// <summary>
        /// Set in the scene for a starting helicopter, on spawn, or on landing. It is cleared when
        /// the helicopter departs or is hidden.
        /// </summary>
        public Helicopter HelicoptetAtPad;

        private Vector3 m_HelicopterSpawnLocation;
        private FlightPathMode m_FlightPathMode;
#pragma warning restore 0649

        public override void ReachedPlatform()
        {
            RoadManager.Character.SetAsAtHelipad(this);

            if (HelicoptetAtPad == null)
            {
                SpawnHelicopter();
            }
        }

        /// <summary>
        /// Assigns the field before the flight, so the pad is claimed at once.
        /// HasHelicopterOnHelipad stays false until landing, because Spawn sets Hovering.
        /// </summary>
        public void SpawnHelicopter()
        {
            // Returns null when every pooled helicopter is active; the pad then stays without one.
            HelicoptetAtPad = HelipadManager.Current.GetAvaialbleHelicopter();
            if (HelicoptetAtPad == null)
            {
                return;
            }

            HelicoptetAtPad.Spawn(m_HelicopterSpawnLocation);
            // The spawned helicopter flies this pad's landing path from the spawn point and is
            // recorded through HelicopterLanded at the end.
            SetAsDestinationHelipad(HelicoptetAtPad);
        }

        public void SetAsDestinationHelipad(Helicopter helicopter)
        {
            SetFlightPathToLanding();
            // The lambda captures the helicopter, so the end-of-path call lands that same
            // helicopter here.
            AttachHelicopterToFlightPath(helicopter, () => HelicopterLanded(helicopter));
        }

        public void HelicopterLanded(Helicopter helicopter)
        {
            HelicoptetAtPad = helicopter;
            helicopter.LandedAtHelipad(this);
        }

        public override void LeavingPlatform()
        { }

        public override void WalkingToPlatform()
        { }

        /// <summary>
        /// Hiding returns the helicopter to HelipadManager's pool before the pad forgets it.
        /// </summary>
        public void ClearCurrentHelicopterOnpad()
        {
            if (HelicoptetAtPad != null)
            {
                HelicoptetAtPad.Hide();
                HelicoptetAtPad = null;
            }
        }

        public override void Initialize()
        {
            HelipadManager.Current.AddHelipad(this);
            if (HelicoptetAtPad != null)
            {
                HelicoptetAtPad.Initialize();
            }

            this.m_FlightPathMode = FlightPathMode.TakeOff;
            // Spawn point 4.5 units straight above the pad's position.
            this.m_HelicopterSpawnLocation = this.gameObject.transform.position + new Vector3(0, 4.5f, 0);
        }

        /// <summary>
        /// Each setter changes only the other mode, so calling it twice in a row leaves the mode
        /// unchanged.
        /// </summary>
        public void SetFlightPathToTakeOff()
        {
            if (m_FlightPathMode == FlightPathMode.Landing)
            {
                m_FlightPathMode = FlightPathMode.TakeOff;
            }
        }

        public void SetFlightPathToLanding()
        {
            if (m_FlightPathMode == FlightPathMode.TakeOff)
            {
                m_FlightPathMode = FlightPathMode.Landing;
            }
        }

        public bool HasHelicopterOnHelipad
        {
            get
            {
                return HelicoptetAtPad != null && HelicoptetAtPad.HelicopterMovement == HelicopterMovement.Landed;
            }
        }

        public void AttachHelicopterToFlightPath(Helicopter helicopter, System.Action actionAtEnd)
        {
            helicopter.transform.rotation = Quaternion.Euler(0, 0, 0);

            // The rotation is zeroed first, so every path starts from a level heading.
            AttachPlayerToSplineMoveWithEvent(helicopter, actionAtEnd);
        }

        public void AttachPlayerToSplineMoveWithEvent(Helicopter helicopter, System.Action actionAtEndOfPath)
        {
            var waypointCount = TakeOffFlightPath.GetWaypointCount();
            var move = helicopter.SplineMove;

            // Each pooled helicopter reuses its spline mover, so old listeners are removed so that
            // a previous flight's end action cannot fire again.
            if (move.events.Any())
            {
                foreach (UnityEvent e in move.events)
                {
                    if (e != null)
                    {
                        e.RemoveAllListeners();
                    }
                }
                move.events.Clear();
            }

            // setup and unity event for each waypoint
            move.events = new List<UnityEvent>(waypointCount - 1);
            // add event to first waypoint
            var firstEvent = new UnityEvent();
            // Event 0 turns the helicopter upright. With 4 waypoints, for example, event 0 is
            // RotateTo0, events 1 and 2 do nothing, and event 3 runs the end action.
            firstEvent.AddListener(helicopter.RotateTo0);
            move.events.Add(firstEvent);

            // add empty eventlistener to other waypoints
            for (int i = 1; i < waypointCount; i++)
            {
                var otherEvent = new UnityEvent();
                // Each middle waypoint gets an event that does nothing.
                otherEvent.AddListener(() => { });
                move.events.Add(otherEvent);
            }

            // action to run when path ends
            UnityEvent lastEvent = move.events.ElementAt(waypointCount - 1);
            // With a single waypoint this removes RotateTo0 as well, and only the end action
            // remains.
            lastEvent.RemoveAllListeners();
            // Wrapped in a lambda because AddListener takes a UnityAction, not a System.Action.
            lastEvent.AddListener(() => actionAtEndOfPath());

            //set speed
            move.speed = 1.5f;
            move.moveToPath = true;
            move.lockRotation = DG.Tweening.AxisConstraint.X;
            move.loopType = SWS.splineMove.LoopType.none;

            // The mode set just before this call picks the path, which is looked up by its
            // PathManager name.
            if (m_FlightPathMode == FlightPathMode.Landing)
            {
                move.SetPath(SWS.WaypointManager.Paths[LandingFlightPath.name]);
            }
            else
            {
                move.SetPath(SWS.WaypointManager.Paths[TakeOffFlightPath.name]);
            }
        }
    }
}
