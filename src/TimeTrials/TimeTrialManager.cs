using Assets.Collectables;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using System.Collections.Generic;
using System.Linq;

namespace Assets.TimeTrials
{
    /// <summary>
    /// Handles count and displaying of the current time trial status and grading
    /// </summary>
    public class TimeTrialManager
    {
        #region private varaibles

        private int m_NumberOfCharactersDelivered;
        private int m_TimeTaken;
        private const int NumberOfCollectables = 20;

        #endregion private varaibles

        public bool HasActiveTimeTrial { get; private set; }

        public bool HasJustCompletedTimeTrial { get; private set; }

        /// <summary>
        /// Call whenever a character is delivered
        /// </summary>
        public void CharacterDelievered()
        {
            m_NumberOfCharactersDelivered++;
        }

        /// <summary>
        /// Sets a new time trial
        /// </summary>
        public void SetNewTimeTrial()
        {
            m_TimeTaken = 0;
            m_NumberOfCharactersDelivered = 0;
            HasActiveTimeTrial = true;
            HasJustCompletedTimeTrial = false;

            SetCollectables();
        }

        /// <summary>
        /// Cancel the currently active time trial
        /// </summary>
        public void CancelTimeTrial()
        {
            HasActiveTimeTrial = false;
        }

        /// <summary>
        /// Complete the time trial
        /// </summary>
        public void CompleteTimeTrial()
        {
            // The grade is read here from the current delivery count, so deliveries after
            // completion would still change it.
            HasJustCompletedTimeTrial = true;
            Player.Current.NumberOfTimeTrialsCompleted++;

            if (TimeTrialGrade == Assets.TimeTrials.TimeTrialGrade.A)
            {
                Player.Current.HasAchievedAGradeWithTimeTrial = 1;
            }
        }

        #region public properties

        /// <summary>
        /// Returns the grade achieved for the Time trial
        /// </summary>
        public TimeTrialGrade TimeTrialGrade
        {
            get
            {
                // Grades step up by delivered count: 0-2 is F, 3-4 is C, 5-9 is B, 10 or more is
                // A. Each later check overrides the earlier one, so the thresholds must stay in
                // ascending order.
                var grade = Assets.TimeTrials.TimeTrialGrade.F;

                if (m_NumberOfCharactersDelivered >= 3)
                {
                    grade = Assets.TimeTrials.TimeTrialGrade.C;
                }
                if (m_NumberOfCharactersDelivered >= 5)
                {
                    grade = Assets.TimeTrials.TimeTrialGrade.B;
                }
                if (m_NumberOfCharactersDelivered >= 10)
                {
                    grade = Assets.TimeTrials.TimeTrialGrade.A;
                }

                return grade;
            }
        }

        /// <summary>
        /// Returns the starting Time for this game
        /// </summary>
        public int StartingTime
        {
            get { return 500; }
        }

        /// <summary>
        /// Number of charcters that has been delievered so far
        /// </summary>
        public int NumberOfCharatersDelivered
        {
            get { return m_NumberOfCharactersDelivered; }
        }

        #endregion public properties

        /// <summary>
        /// Retrieves the distance that should be the next destination distance
        /// </summary>
        /// <returns></returns>
        public int GetDistanceForNextDestination()
        {
            // The distance grows by 4 per delivery: 4 for the first destination, 8 after one
            // delivery, 44 after ten.
            return (m_NumberOfCharactersDelivered + 1) * 4;
        }

        /// <summary>
        /// Player has collected a time dispenser
        /// </summary>
        public void CollectedPowerUp()
        {
            MusicManager.PlayTickTockSound();

            // Both this manager's own total and the road timer's interval are extended by 10, so
            // the two stay in step.
            ExtendTime(10);
            RoadManager.GameTimer.ExtendInterval(10);
        }

        /// <summary>
        /// A list of collectables in this time trial
        /// </summary>
        public List<TimeTrialCollectable> Collectables { get; private set; }

        /// <summary>
        /// Sets the collectables and adds them in random points to the road map for collection
        /// </summary>
        public void SetCollectables()
        {
            // Collectables from the previous trial are cleaned up before the list is replaced; on
            // the first trial the list is still null.
            if (Collectables != null)
            {
                foreach (TimeTrialCollectable collectable in Collectables)
                {
                    collectable.CleanUp();
                }
            }

            var mazeSegments = new List<MazeSegment>();
            mazeSegments.Add(MazeSegment.TopLeft);
            mazeSegments.Add(MazeSegment.TopRight);
            mazeSegments.Add(MazeSegment.BottomRight);
            mazeSegments.Add(MazeSegment.BottomLeft);

            var possibleRoadSegmentsForCollectables = RoadManager.UseableRoadSegments.ToArray();
            var collectables = new List<TimeTrialCollectable>();

            foreach (var mazeSegment in mazeSegments)
            {
                var roadSegmentSelection = possibleRoadSegmentsForCollectables.Where(r => r.MazeSegment == mazeSegment);

                // Each of the four segments gets 20 / 4 = 5 collectables, 20 in total.
                for (int i = 0; i < NumberOfCollectables / mazeSegments.Count(); i++)
                {
                    // Random.Next's upper bound is exclusive, so the index stays within the
                    // selection. If a segment has no usable road, Next(0, 0) returns 0 and
                    // ElementAt(0) throws instead of yielding null.
                    var possibleRoadSegment = roadSegmentSelection.ElementAt(RoadManager.Random.Next(0, roadSegmentSelection.Count()));

                    if (possibleRoadSegment == null)
                    {
                        // Falls back to the first usable road segment when the pick is null;
                        // FirstOrDefault is itself null if there are none.
                        possibleRoadSegment = possibleRoadSegmentsForCollectables.FirstOrDefault();
                    }

                    collectables.Add(TimeTrialCollectable.Create(possibleRoadSegment));
                }
            }

            Collectables = collectables;
        }

        /// <summary>
        /// Updates the time trial
        /// </summary>
        public void Update()
        {
            // Update can run before any trial has set its collectables.
            if (Collectables == null)
            {
                return;
            }
            foreach (TimeTrialCollectable collectable in Collectables)
            {
                collectable.Rotate();
            }
        }

        #region private methods

        /// <summary>
        /// Extends the time left in the timer by seconds given
        /// </summary>
        /// <param name="seconds"></param>
        public void ExtendTime(int seconds)
        {
            m_TimeTaken += seconds;
        }

        /// <summary>
        /// Total time taken in seconds for this road trial
        /// </summary>
        public int TotalTimeTaken
        {
            // Because m_TimeTaken only grows by extensions, this is the 500 second start plus
            // every bonus, e.g. two pickups give 520.
            get { return this.StartingTime + m_TimeTaken; }
        }

        #endregion private methods
    }
}
