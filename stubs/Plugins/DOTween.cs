// Stands in for DOTween (namespace DG.Tweening), the tweening engine: a tween moves its target
// from where it is to its end value over its duration, frame by frame. All running tweens are
// advanced with Time.deltaTime by a hidden updater object (created when the first tween starts and
// kept across scene loads); DOTween.KillAll, PauseAll and PlayAll act on every running tween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    /// <summary>Axes a tween may not rotate its target around.</summary>
    [Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    public class Tween
    {
        float m_Position;
        internal UnityEngine.Object m_Target;
        internal bool m_Playing = true;
        internal bool m_Killed;
        internal float m_TimeScale = 1;
        /// <summary>The length of the whole tween in seconds (infinite for endless loops).</summary>
        internal float m_Duration;

        /// <summary>Seconds into the tween, loops included; setting it moves the target there.</summary>
        public float fullPosition
        {
            get => m_Position;
            set => Goto(value);
        }

        internal void Goto(float position)
        {
            if (m_Killed) return;
            position = Math.Clamp(position, 0f, m_Duration);
            var from = m_Position;
            m_Position = position;
            Apply(from, position);
            if (!m_Killed && position >= m_Duration) { Kill(); Completed(); }
        }

        /// <summary>Puts the target where it is at POSITION (coming from FROM).</summary>
        internal virtual void Apply(float from, float to) { }
        internal virtual void Completed() { }
        /// <summary>False while the tween should hold still (e.g. its owner component is disabled).</summary>
        internal virtual bool CanAdvance => true;
        internal void Kill() => m_Killed = true;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenUpdater s_Updater;

        public static void KillAll()
        {
            foreach (var t in s_Tweens) t.Kill();
            s_Tweens.Clear();
        }

        public static void PauseAll()
        {
            foreach (var t in s_Tweens) t.m_Playing = false;
        }

        public static void PlayAll()
        {
            foreach (var t in s_Tweens) t.m_Playing = true;
        }

        /// <summary>Starts driving TWEEN from the next frame on.</summary>
        internal static T Play<T>(T tween) where T : Tween
        {
            // A fresh engine (new run or test) forgets the updater's object: make a new one and
            // drop the tweens of the old scene.
            if (s_Updater == null || UnityEngine.Object.FindObjectOfType<DOTweenUpdater>() != s_Updater)
            {
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Updater = go.AddComponent<DOTweenUpdater>();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (var t in s_Tweens.ToList())
            {
                if (!t.m_Killed && t.m_Target is not null && t.m_Target == null) t.Kill();
                if (t.m_Killed || !t.m_Playing || !t.CanAdvance) continue;
                t.Goto(t.fullPosition + deltaTime * t.m_TimeScale);
            }
            s_Tweens.RemoveAll(t => t.m_Killed);
        }
    }

    /// <summary>The hidden object whose Update advances every tween.</summary>
    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime);
    }

    sealed class RotateTween : Tweener
    {
        internal Transform m_Transform;
        internal Quaternion m_End;
        Quaternion m_Start;
        bool m_Started;

        internal override void Apply(float from, float to)
        {
            // Like DOTween, the start value is taken when the tween first runs.
            if (!m_Started) { m_Start = m_Transform.rotation; m_Started = true; }
            var t = m_Duration <= 0 ? 1 : to / m_Duration;
            var eased = t * (2 - t); // DOTween's default ease, OutQuad
            m_Transform.rotation = Quaternion.Slerp(m_Start, m_End, eased);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Turns TARGET to the ENDVALUE euler angles over DURATION seconds, the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Play(new RotateTween { m_Transform = target, m_Target = target, m_End = Quaternion.Euler(endValue), m_Duration = Math.Max(0, duration) });
        }
    }
}
