/*
 * Lazily created single instance that holds the registered stations, signal points and trains.
 * Components register themselves from Start or Initialize. When a list holds an entry that
 * compares equal to null, as destroyed Unity objects do, the whole list is replaced before adding,
 * which drops stale registrations.
 */
using Assets.Achievements.Classes;
using Assets.Trains.Signals;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Trains
{
    public class TrainStationManager
    {
        #region Properties
        private static TrainStationManager m_Current;
        public static TrainStationManager Current
        {
            get
            {
                if (m_Current == null)
                {
                    m_Current = new TrainStationManager();
                }

                return m_Current;
            }
        }

        public List<TrainStation> Stations;

        public List<SignalPoint> SignalPoints;

        private List<Train> m_Trains;

        #endregion

        #region Methods
        public void AddStation(TrainStation station)
        {
            // Replacing the list also drops any stations that are still live; only those
            // registered after the reset are kept.
            if (Stations == null || Stations.Any(s => s == null))
            {
                Stations = new List<TrainStation>();
            }

            Stations.Add(station);
        }

        /// <summary>
        /// Enters the first station, in registration order, whose PlayerCanEnter is true; no
        /// distance is compared. A ticket is used up only if a station was entered.
        /// </summary>
        public void EnterNearestStation()
        {
            var stationToEnter = Stations.FirstOrDefault(s => s.PlayerCanEnter);
            if (stationToEnter != null)
            {
                stationToEnter.EnterPlatform();

                Player.Current.PlayerUsedATrainTicket();
            }
        }

        public bool CanPlayerEnterAnyStation()
        {
            return Stations.Any(s => s.PlayerCanEnter);
        }

        public void AddSignalpoint(SignalPoint signalPoint)
        {
            if (SignalPoints == null || SignalPoints.Any(s => s == null))
            {
                SignalPoints = new List<SignalPoint>();
            }
            SignalPoints.Add(signalPoint);
        }


        public void AddTrain(Train train)
        {
            if (m_Trains == null)
            {
                m_Trains = new List<Train>();
            }

            if (m_Trains.Any(t => t == null))
            {
                m_Trains = new List<Train>();
            }

            m_Trains.Add(train);
        }

        /// <summary>
        /// Applies the same null purge on read, so the returned list holds no destroyed trains.
        /// </summary>
        public List<Train> Trains
        {
            get
            {
                if (m_Trains == null)
                {
                    m_Trains = new List<Train>();
                }

                if (m_Trains.Any(t => t == null))
                {
                    m_Trains = new List<Train>();
                }

                return m_Trains;
            }
        }

        /// <summary>
        /// Forgets trains only; stations and signal points stay until their next null purge.
        /// </summary>
        public void CleanUp()
        {
            m_Trains = new List<Train>();
        }

        /// <summary>
        /// Takes a snapshot of three of the player's train stats and sends it to AchievementManager
        /// as a "TrainEvent".
        /// </summary>
        public void RaiseAchievementEvent()
        {
            var args = new Dictionary<string, object>
            {
                { "HasCompletedLapInTrain", Player.Current.HasCompletedLapInTrain },
                { "NumberOfTrainsEntered", Player.Current.NumberOfTrainsEntered },
                { "HasWaitedAtTrainCrossing", Player.Current.HasWaitedAtTrainCrossing },
            };

            AchievementManager.Current.RaiseAchievementEvent("TrainEvent", args);
        }

        #endregion
    }

}
