using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.RoadSegments
{
    /// <summary>
    /// Steps within the GSP calculation
    /// </summary>
    public class GpsStep
    {
        public RoadSegment RoadSegment { get; set; }

        public Direction Direction { get; set; }

        /// <summary>
        /// This changes Direction to the direction of travel on leaving, so calling it twice on the
        /// same step moves on from the wrong heading.
        /// </summary>
        public RoadSegment GetNextSegment()
        {
            Direction newDirection;
            // Returns null when no segment follows in this direction; the search drops the route
            // in that case.
            var newRoadSegment = RoadSegment.GetNextRoadSegment(Direction, out newDirection);
            Direction = newDirection;
            return newRoadSegment;
        }
    }

    public class GpsCalculator : MonoBehaviour
    {
        /// <summary>
        /// This is the prefered route;
        /// </summary>
        public List<GpsStep> PreferedRoute { get; private set; }

        /// <summary>
        /// Partial routes still being extended, searched breadth-first; each entry is the path
        /// taken so far, starting at the starting segment.
        /// </summary>
        private List<List<GpsStep>> m_Routes;

        private bool m_FoundDestination;

        private RoadSegment m_StartingSegment;

        private RoadSegment m_EndSegment;

        private Direction m_ForwardDirection;

        private Direction m_BehindDirection;

        private bool m_IsCalculating;

        /// <summary>
        /// Set by CleanUp and never reset here, so it also marks this calculator as stopped for
        /// later searches.
        /// </summary>
        private bool m_HasStopped;

        /// <summary>
        /// This is the waypoints used to trigger the game car 
        /// to recalculate the route.
        /// </summary>
        private IEnumerable<RoadSegment> m_RecalculationWaypoints;

        public void SetEndSegment(RoadSegment endSegment, IEnumerable<RoadSegment> recalculationWaypoints = null)
        {
            m_EndSegment = endSegment;
            // When this is null, no recalculation is triggered by waypoints.
            m_RecalculationWaypoints = recalculationWaypoints;
        }

        public void CalculateRouteInBackground(RoadSegment startingSegment,
            Direction forwardDirection, Direction behindDrection)
        {
            if (RoadManager.IsGpsEnabled)
            {
                m_StartingSegment = startingSegment;
                m_ForwardDirection = forwardDirection;
                m_BehindDirection = behindDrection;

                // Only one search may run at a time, because all searches share m_Routes and
                // PreferedRoute.
                StopAnyActiveBackgroundTasks();
                StartCoroutine(CalculateRoute());
            }
        }

        public void ClearCurrentRoute()
        {
            if (PreferedRoute != null)
            {
                foreach (var step in PreferedRoute)
                {
                    // Removes the highlight before the route is dropped, so no highlighted
                    // segments are left over when a route is replaced.
                    step.RoadSegment.ResetColour();
                }
            }

            PreferedRoute = null;
        }

        public void ClearAllRoutes()
        {
            // Resets every usable segment, including ones not in the current route, but leaves
            // PreferedRoute unchanged.
            foreach (var segment in RoadManager.UseableRoadSegments)
            {
                segment.ResetColour();
            }
        }

        /// <summary>
        /// Clean up the left over things. 
        /// </summary>
        public void CleanUp()
        {
            if (RoadManager.IsGpsEnabled)
            {
                m_HasStopped = true;
                StopAnyActiveBackgroundTasks();
            }
        }

        private void StopAnyActiveBackgroundTasks()
        {
            StopAllCoroutines();
        }
        
        private IEnumerator CalculateRoute()
        {
            if (RoadManager.IsGpsEnabled)
            {
                // yield return only pauses the coroutine, so a stopped calculator still goes on to
                // search on the next frame.
                if (m_HasStopped)
                {
                    yield return 1;
                }


                m_IsCalculating = true;
                int completedItterations = 0;

                // Clear off any waypoints.
                ClearCurrentRoute();

                m_Routes = new List<List<GpsStep>>();
                // The search starts two ways from the car's segment, ahead and behind, so that it
                // can also find a route that needs a U-turn.
                m_Routes.Add(new List<GpsStep>
                {
                    new GpsStep()
                    {
                        RoadSegment = m_StartingSegment,
                        Direction = m_ForwardDirection
                    }
                });

                m_Routes.Add(new List<GpsStep>
                {
                    new GpsStep()
                   {
						RoadSegment = m_StartingSegment,
						Direction = m_BehindDirection
                   }
                });

                m_FoundDestination = false;

                // Keep going until the destination is found.
                while (m_FoundDestination == false)
                {
                    // It's not found so far.             
                    if (m_Routes.Any() == false)
                    {
                        // Every route has died out, so the destination cannot be reached from
                        // here; the search ends and a later one may start.
                        m_IsCalculating = false;
                        yield break;
                    }

                    // Get all routes available.
                    for (int i = 0; i <= m_Routes.Count - 1; i++)
                    {
                        // Get the route to we need to process.
                        var route = m_Routes.ElementAt(i);
                        // The last step's Direction is changed in place by GetNextSegment, and
                        // newRoute copies below share the same step object.
                        var lastStep = route.Last();
                        var nextRoadSegment = lastStep.GetNextSegment();

                        // If no more road segments than remvoe this route.
                        if (nextRoadSegment == null)
                        {
                            // The index steps back so the route that followed it is not skipped.
                            m_Routes.Remove(route);
                            i--;
                        }
                        else
                        {
                            // The end segment itself is not added, so the highlighted route stops
                            // one segment short of the destination.
                            if (nextRoadSegment == m_EndSegment)
                            {
                                if (PreferedRoute != null)
                                {
                                    ClearCurrentRoute();
                                }

                                PreferedRoute = route;

                                foreach (var step in PreferedRoute)
                                {
                                    step.RoadSegment.Highlight();
                                }

                                m_FoundDestination = true;
                                m_IsCalculating = false;

                                // The search ends at the first match, so the chosen route is kept
                                // as found.
                                yield break;
                            }

                            // Get the new road segment. Add a new route to the list.
                            if (nextRoadSegment.HasTrafficFlow)
                            {
                                // Each exit from a junction becomes a separate copied route; the
                                // parent route is then dropped, as its copies carry it on.
                                var directions = nextRoadSegment.GetPossibleDirections(lastStep.Direction, false);

                                foreach (var direction in directions)
                                {
                                    var newStep = new GpsStep
                                        {
                                            RoadSegment = nextRoadSegment,
                                            Direction = direction.DesinationDirection
                                        };

                                    var newRoute = new List<GpsStep>(route);
                                    newRoute.Add(newStep);

                                    m_Routes.Add(newRoute);
                                }

                                m_Routes.Remove(route);
                                i--;
                            }
                            // If the road segment already exists in a route then remove this route - it's not effecient.
                            else if (m_Routes.Any(r => r.Any(c => c.RoadSegment.Position == nextRoadSegment.Position)))
                            {
                                m_Routes.Remove(route);
                                i--;
                            }
                            else
                            {
                                // It the road segment has no traffic flow than just add to the current list and move on.
                                var newStep = new GpsStep
                                {
                                    RoadSegment = nextRoadSegment,
                                    Direction = lastStep.Direction
							    };

                                route.Add(newStep);
                            }
                        }

                        completedItterations++;

                        // We donm't realy want to do this too often so only do it once the complete itterations passes thresh holda
                        if (completedItterations > 100)
                        {
                            completedItterations = 0;

                            // Wait for next itteration
                            yield return 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous version of CalculateRoute with no frame yields. The loop ends once a
        /// destination is found or every route has died out.
        /// </summary>
        private void CalculateRouteNew()
        {
            if (RoadManager.IsGpsEnabled)
            {
                if (m_HasStopped)
                {
                    return;
                }


                m_IsCalculating = true;

                int completedItterations = 0;

                // Clear off any waypoints.
                ClearCurrentRoute();

                m_Routes = new List<List<GpsStep>>();
				m_Routes.Add(new List<GpsStep>
				{
					new GpsStep()
					{
						RoadSegment = m_StartingSegment,
						Direction = m_ForwardDirection
					}
				});

				m_Routes.Add(new List<GpsStep>
				{
					new GpsStep()
					{
						RoadSegment = m_StartingSegment,
						Direction = m_BehindDirection
					}
				});

                m_FoundDestination = false;

                // Keep going until the destination is found.
                while (!m_FoundDestination)
                {
                    // Every route has died out, so the destination cannot be reached from here.
                    if (m_Routes.Any() == false)
                    {
                        m_IsCalculating = false;
                        return;
                    }

                    // Get all routes available.
                    for (int i = 0; i <= m_Routes.Count - 1; i++)
                    {
                        // Get the route to we need to process.
                        var route = m_Routes.ElementAt(i);
                        var lastStep = route.Last();
                        var nextRoadSegment = lastStep.GetNextSegment();

                        // If no more road segments than remvoe this route.
                        if (nextRoadSegment == null)
                        {
                            m_Routes.Remove(route);
                            i--;
                            continue;
                        }

                        if (nextRoadSegment == m_EndSegment)
                        {
                            if (PreferedRoute != null)
                            {
                                ClearCurrentRoute();
                            }

                            PreferedRoute = route;

                            foreach (var step in PreferedRoute)
                            {
                                step.RoadSegment.Highlight();
                            }

                            m_FoundDestination = true;
                            m_IsCalculating = false;
                            return;
                        }

                        // Get the new road segment. Add a new route to the list.
                        if (nextRoadSegment.HasTrafficFlow)
                        {
                            var directions = nextRoadSegment.GetPossibleDirections(lastStep.Direction, false);

                            foreach (var direction in directions)
                            {
                                var newStep = new GpsStep
                                {
                                    RoadSegment = nextRoadSegment,
                                    Direction = direction.DesinationDirection
                                };

                                var newRoute = new List<GpsStep>(route);
                                newRoute.Add(newStep);

                                m_Routes.Add(newRoute);
                            }

                            m_Routes.Remove(route);
                            i--;
                        }
                        else
                        {
                            // If the road segment already exists in a route then remove this route - it's not effecient.
                            if (m_Routes.Any(r => r.Any(c => c.RoadSegment.Position == nextRoadSegment.Position)))
                            {
                                m_Routes.Remove(route);
                                i--;
                                continue;
                            }

                            // It the road segment has no traffic flow than just add to the current list and move on.
                            var newStep = new GpsStep
							{
								RoadSegment = nextRoadSegment,
								Direction = lastStep.Direction
							};

                            route.Add(newStep);
                        }

                        completedItterations++;

                        // We donm't realy want to do this too often so only do it once the complete itterations passes thresh holda
                        if (completedItterations > 100)
                        {
                            completedItterations = 0;
                        }
                    }
                }
            }
        }

        public void UpdatePreferedRoute(Car car, Direction direction)
        {
            if (PreferedRoute != null)
            {
                if (RoadManager.IsGpsEnabled)
                {
                    var segmentInRoute =
                    PreferedRoute.FirstOrDefault(r => r.RoadSegment.Position ==
                        car.CurrentRoadSegment.Position);

                    if (segmentInRoute != null)
                    {
                        // Steps are trimmed only when the car is heading the way the route
                        // planned; a wrong heading on a route segment is left to the recalculation
                        // check.
                        if (segmentInRoute.Direction == direction)
                        {
                            var indexOf = PreferedRoute.IndexOf(segmentInRoute);
                            // Everything up to and including the current segment has been driven,
                            // so it is un-highlighted and dropped from the route.
                            var passedSteps = PreferedRoute.Take(indexOf + 1).ToArray();

                            for (int i = passedSteps.Length - 1; i >= 0; i--)
                            {
                                var passedStep = passedSteps.ElementAt(i);
                                passedStep.RoadSegment.ResetColour();
                                PreferedRoute.Remove(passedStep);
                            }
                        }

                        // Check for a recalculation 
                        if (m_RecalculationWaypoints != null &&
                            m_RecalculationWaypoints.Any(x => x.Position == 
                            segmentInRoute.RoadSegment.Position))
                        {
                            car.CalculateGps();
                        }
                    }
                    else
                    {
                        // A car off the route starts a fresh search from where it is, trying its
                        // heading and the way back, unless a search is already running.
                        if (m_IsCalculating == false)
                        {
                            ClearCurrentRoute();
                            CalculateRouteInBackground(car.CurrentRoadSegment, direction,
                                RoadSegment.GetOpositeDirection(car.DirectionEnteringSegment));
                        }
                    }
                }
            }
        }
    }
}
