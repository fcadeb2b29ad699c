/*
 * A countdown driven by calls to Update, which Unity does not send to a ScriptableObject on its
 * own. Begin records the start time, Update raises Elapsed once the interval has passed, and
 * TimeRemaining formats what is left. Pausing relies on TimeRemaining having been read, because
 * that read is what stores the seconds left.
 */
using System;
using UnityEngine;

namespace Assets.Utilities
{
    public class UnityTimer : ScriptableObject
    {
        private float m_IntervalInSeconds;
        private float m_CurrentTime;
        private float m_StartTime;
        private bool m_IsRunning;
        

        public delegate void TimerCompleteEvenethandler(object sender, System.EventArgs e);

        public event TimerCompleteEvenethandler Elapsed;

        public UnityTimer()
        {
            m_IsRunning = false;
        }

        public void SetInterval(float intervalInSeconds)
        {
            m_IntervalInSeconds = intervalInSeconds;
        }

        public void ExtendInterval(float secondsToExtend)
        {
            m_IntervalInSeconds += secondsToExtend;
        }

        public void ReduceInterval(float secondsToReduce)
        {
            m_IntervalInSeconds-=secondsToReduce;
        }

        public void SetIntervalTo1()
        {
            m_IntervalInSeconds = 1;
        }

        public bool IsRunnning
        {
            get { return m_IsRunning; }
        }

        public bool AutoReset { get; set; }

        public void Begin()
        {
            m_StartTime = Time.time;
            m_IsRunning = true;
        }

        public void Update()
        {
            {
                if (m_IsRunning)
                {
                    m_CurrentTime = (Time.time - m_StartTime);

                    // With no handler attached, the timer never stops and the elapsed time keeps
                    // growing.
                    if (m_CurrentTime >= m_IntervalInSeconds && Elapsed != null)
                    {
                        Elapsed(this, EventArgs.Empty);
                        m_IsRunning = false;
                        // With AutoReset, the next interval counts from the moment of firing, not
                        // from when the interval was due.
                        if (AutoReset)
                        {
                            m_StartTime = Time.time;
                            m_IsRunning = true;
                        }                        
                    }
                }
            }
        }

        private int m_SecondsRemaining;

        /// <summary>
        /// Turns the last computed seconds left into the new interval, so a later Begin resumes.
        /// With 60 s set and 15 s gone, reading TimeRemaining stores 45, and Begin then counts 45
        /// more.
        /// </summary>
        public void Pause()
        {
            m_IsRunning = false;
            m_IntervalInSeconds = m_SecondsRemaining;

        }

        public int SecondsRemaining
        {
            get { return m_SecondsRemaining; }
        }

        public string TimeRemaining
        {
            get
            {
                if (m_IsRunning)
                {
                    // Convert.ToInt32 rounds to the nearest whole second, with halves going to the
                    // even number, so 44.5 gives 44.
                    m_SecondsRemaining = Convert.ToInt32(m_IntervalInSeconds - m_CurrentTime);
                }
                else
                {
                    m_SecondsRemaining = Convert.ToInt32(m_IntervalInSeconds);
                }

                if (m_SecondsRemaining < 0)
                {
                    m_SecondsRemaining = 0;
                }

                // Only minutes and seconds are shown: 125 s gives 2:05, 45 s gives 45, and 5 s
                // gives 05.
                var timeRemaining = new TimeSpan(0, 0, 0, m_SecondsRemaining);

                string seconds = timeRemaining.Seconds.ToString();
                if (timeRemaining.Seconds < 10)
                {
                    seconds = string.Format("0{0}", timeRemaining.Seconds);
                }

                var minutes = "";
                if (timeRemaining.Minutes > 0)
                {
                    minutes = string.Format("{0}:", timeRemaining.Minutes);
                }
                return string.Format("{0}{1}", minutes, seconds);
            }
        }
    }
}
