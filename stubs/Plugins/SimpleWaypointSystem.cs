// Stands in for Simple Waypoint System (namespace SWS): PathManager (a path: its waypoints are its
// child transforms, registered by its object's name in WaypointManager.Paths), and splineMove (moves
// its transform along a path at its speed, invokes the event of each waypoint it reaches, and
// honours its loop type). The move is a DOTween tween, so DOTween's PauseAll/PlayAll/KillAll act
// on it; it moves in straight lines from waypoint to waypoint.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public static class WaypointManager
    {
        /// <summary>Every path in the scene, by its object's name.</summary>
        public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();
    }

    public class PathManager : MonoBehaviour
    {
        Transform[] m_Waypoints;

        /// <summary>The waypoints in order: the child transforms, unless set explicitly.</summary>
        public Transform[] waypoints
        {
            get => m_Waypoints ?? transform.Cast<Transform>().ToArray();
            set => m_Waypoints = value;
        }

        public int GetWaypointCount() => waypoints.Length;

        void Awake() => WaypointManager.Paths[name] = this;

        void OnDestroy()
        {
            if (WaypointManager.Paths.TryGetValue(name, out var p) && ReferenceEquals(p, this)) WaypointManager.Paths.Remove(name);
        }
    }

    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, loop, pingPong, random }

        /// <summary>The path to follow.</summary>
        public PathManager pathContainer;
        /// <summary>Start moving along pathContainer at Start.</summary>
        public bool onStart;
        /// <summary>Walk from the current position to the first waypoint first, instead of jumping there.</summary>
        public bool moveToPath;
        /// <summary>Units per second.</summary>
        public float speed = 5;
        public LoopType loopType = LoopType.none;
        /// <summary>Axes the mover is not turned around while it faces its way.</summary>
        public AxisConstraint lockRotation = AxisConstraint.None;
        /// <summary>Invoked when the waypoint of the same index is reached.</summary>
        public List<UnityEvent> events = new List<UnityEvent>();
        /// <summary>The running move; its fullPosition counts seconds at the speed the move started with.</summary>
        public Tween tween;

        void Start()
        {
            if (onStart) StartMove();
        }

        public void SetPath(PathManager newPath)
        {
            Stop();
            pathContainer = newPath;
            StartMove();
        }

        public void StartMove()
        {
            Stop();
            if (pathContainer == null || pathContainer.GetWaypointCount() == 0)
            {
                Debug.LogWarning($"{name}: splineMove has no path to follow");
                return;
            }
            var move = new PathTween(this);
            tween = DOTween.Play(move);
            move.Begin();
        }

        public void Stop()
        {
            tween?.Kill();
            tween = null;
        }

        /// <summary>Changes the speed of the running move too.</summary>
        public void ChangeSpeed(float value)
        {
            speed = value;
            if (tween is PathTween move) move.m_TimeScale = value / move.m_Unit;
        }

        internal void Reached(int waypoint)
        {
            if (events != null && waypoint < events.Count) events[waypoint]?.Invoke();
        }

        /// <summary>The move: a chain of straight legs, made as the mover gets to them.</summary>
        sealed class PathTween : Tweener
        {
            struct Leg { public Vector3 From, To; public int Waypoint; public float Start, End; }

            readonly splineMove m_Mover;
            readonly Vector3[] m_Points;
            readonly LoopType m_Loop;
            readonly List<Leg> m_Legs = new List<Leg>();
            readonly System.Random m_Random = new System.Random();
            internal readonly float m_Unit;
            int m_Direction = 1;
            int m_StillLegs;

            internal PathTween(splineMove mover)
            {
                m_Mover = mover;
                m_Target = mover;
                m_Points = mover.pathContainer.waypoints.Select(w => w.position).ToArray();
                m_Loop = mover.loopType;
                m_Unit = mover.speed > 0 ? mover.speed : 1;
                m_TimeScale = mover.speed / m_Unit;
                m_Duration = float.PositiveInfinity;
                var here = mover.transform.position;
                if (mover.moveToPath) AddLeg(here, 0);
                else { here = m_Points[0]; AddLeg(here, 0); }
            }

            internal override bool CanAdvance => m_Mover.isActiveAndEnabled;

            /// <summary>Puts the mover at the start, and reports the first waypoint when it starts on it.</summary>
            internal void Begin()
            {
                m_Mover.transform.position = m_Legs[0].From;
                if (m_Legs[0].End <= 0) Apply(-1, 0);
            }

            void AddLeg(Vector3 from, int waypoint)
            {
                var start = m_Legs.Count == 0 ? 0 : m_Legs[m_Legs.Count - 1].End;
                var to = m_Points[waypoint];
                m_Legs.Add(new Leg { From = from, To = to, Waypoint = waypoint, Start = start, End = start + Vector3.Distance(from, to) / m_Unit });
            }

            /// <summary>Adds the leg after the last one; false when the path has ended.</summary>
            bool AddNextLeg()
            {
                var last = m_Legs[m_Legs.Count - 1];
                int n = m_Points.Length, at = last.Waypoint, next;
                // A looping path whose waypoints all lie on one spot goes nowhere: end it.
                m_StillLegs = last.End > last.Start ? 0 : m_StillLegs + 1;
                if (m_StillLegs > n + 1) return false;
                switch (m_Loop)
                {
                    case LoopType.none:
                        if (at >= n - 1) return false;
                        next = at + 1;
                        break;
                    case LoopType.loop:
                        next = at >= n - 1 ? 0 : at + 1;
                        // A new round starts on the first waypoint.
                        if (next == 0) { m_Legs.Add(new Leg { From = m_Points[0], To = m_Points[0], Waypoint = 0, Start = last.End, End = last.End }); return true; }
                        break;
                    case LoopType.pingPong:
                        if (n == 1) return false;
                        if (at + m_Direction < 0 || at + m_Direction >= n) m_Direction = -m_Direction;
                        next = at + m_Direction;
                        break;
                    default:
                        if (n == 1) return false;
                        next = m_Random.Next(n - 1);
                        if (next >= at) next++;
                        break;
                }
                AddLeg(last.To, next);
                return true;
            }

            internal override void Apply(float from, float to)
            {
                // Report each waypoint passed on the way forward, in order; a handler may stop or
                // restart the move, which ends this one.
                for (int i = 0; ; i++)
                {
                    if (i == m_Legs.Count && !AddNextLeg()) { Finish(); return; }
                    var leg = m_Legs[i];
                    if (leg.End > from && leg.End <= to)
                    {
                        m_Mover.transform.position = leg.To;
                        m_Mover.Reached(leg.Waypoint);
                        if (m_Killed) return;
                    }
                    if (leg.End > to) { Place(leg, to); return; }
                }
            }

            void Finish()
            {
                var last = m_Legs[m_Legs.Count - 1];
                m_Mover.transform.position = last.To;
                Kill();
                if (ReferenceEquals(m_Mover.tween, this)) m_Mover.tween = null;
            }

            void Place(Leg leg, float time)
            {
                var f = leg.End > leg.Start ? (time - leg.Start) / (leg.End - leg.Start) : 1;
                var t = m_Mover.transform;
                t.position = Vector3.Lerp(leg.From, leg.To, f);
                var way = leg.To - leg.From;
                if ((m_Mover.lockRotation & AxisConstraint.X) != 0) way.y = 0;
                if (way.sqrMagnitude < 1e-8f) return;
                var look = Quaternion.LookRotation(way).eulerAngles;
                var now = t.eulerAngles;
                if ((m_Mover.lockRotation & AxisConstraint.X) != 0) look.x = now.x;
                if ((m_Mover.lockRotation & AxisConstraint.Y) != 0) look.y = now.y;
                if ((m_Mover.lockRotation & AxisConstraint.Z) != 0) look.z = now.z;
                t.eulerAngles = look;
            }
        }
    }
}
