/*
 * Lazy singleton that owns the registered points of interest and drives them. Static points are
 * registered with an outline highlight, and moving points of a chosen subclass with a camera
 * offset. Update then runs each point's Update so the points compete for PointOfInterest.Current.
 * The manager also forces the entered point out and reports visit counts to the achievement
 * system.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Achievements.Classes;
using UnityEngine;


namespace Assets.PointsOfInterest
{
    /// <summary>
    /// Scripting Hints
    /// 1. Add the POI script to set up the outline
    /// 2. Add the cakeslice.Outliner as seen in some other classes
    /// 3. In Start() call PointOfInterestManager.Current.AddPointOfinterest
    /// </summary>
    public class PointOfInterestManager
    {
        private static PointOfInterestManager m_Current;

        private List<PointOfInterest> m_PointOfInterests;

        public static PointOfInterestManager Current
        {
            get { return m_Current ?? (m_Current = new PointOfInterestManager()); }
        }

        public void AddPointOfinterest(GameObject gameObject, int pointNumber)
        {
            // Each call makes a new point, so registering the same GameObject twice gives two
            // points and two Outline components.
            var poi = new StaticPointOfInterest {PointNumber = pointNumber};
            poi.OutLine = gameObject.AddComponent<cakeslice.Outline>();
            // The outline starts disabled, and the point's highlight methods call Add and Remove
            // on it.
            poi.OutLine.enabled = false;
            poi.OutLine.SetUp(gameObject.GetComponent<Renderer>());
            poi.SetGameObject(gameObject);

            if (m_PointOfInterests == null)
            {
                m_PointOfInterests = new List<PointOfInterest>();
            }

            m_PointOfInterests.Add(poi);
        }        

        /// <summary>
        /// The point is built before the duplicate check, so a second call for the same GameObject
        /// throws the new point away and keeps the first one along with its offset. Moving points
        /// get no Outline, so they are never highlighted.
        /// </summary>
        public void AddMovingPointOfInterest<T>(GameObject gameObject, Vector3 cameraOffset) where T : MovingPointOfInterest, new()
        {
            var poi = new T();
            poi.SetGameObject(gameObject);
            poi.SetLocalCameraOffset(cameraOffset);

            if (m_PointOfInterests == null)
            {
                m_PointOfInterests = new List<PointOfInterest>();
            }

            if (m_PointOfInterests.Any(p => p.GameObject == gameObject))
            {
                return;
            }

            m_PointOfInterests.Add(poi);
        }

        public void Update()
        {
            if (m_PointOfInterests != null)
            {
                foreach (var pointOfInterest in m_PointOfInterests)
                {
                    pointOfInterest.Update();
                }
            }
        }

        public void ForceLeaveCurrent()
        {
            // Acts only while the current point is entered; a point that is only highlighted is
            // left alone.
            if (IsPointOfInterestActive)
            {
                PointOfInterest.Current.ForceLeave();
            }
        }

        public bool IsPointOfInterestActive
        {
            get { return PointOfInterest.Current != null && PointOfInterest.Current.IsEnabled; }
        }

        public void RaiseAchievementEvent()
        {
            // Both values are read from Player.Current at call time, so call this after the visit
            // counters change.
            var eventData = new Dictionary<string, object>
                               {
                                   {"HasViewedAllPointsOfInterest", Player.Current.HasVisitedAllPOI},
                                   {"NumberOfPointsOfInterestViewed", Player.Current.NumberOfPOIVisited}
                               };
            AchievementManager.Current.RaiseAchievementEvent("PointOfInterest", eventData);
        }
    }
}
