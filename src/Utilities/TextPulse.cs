/*
 * Makes a UI Text grow and shrink a set number of times, then restores its starting scale. Pulse
 * restarts the coroutine, which moves a shared ratio by 0.1 per frame toward 1.5 and then toward
 * 0.9, setting the scale to that ratio on all axes.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Assets.Utilities
{
    public class TextPulse : MonoBehaviour
    {
        private Text m_Text;
        private Vector3 m_OriginalScale;
        private int m_CurrentState;
        private int m_PreviousState;
        private int m_NumberOfPulsesComplete;
        private float ApproachSpeed = .1f;
        private float GrowthBound = 1.5f;
        private float ShrinkBound = .9f;
        /// <summary>
        /// Pulse does not reset the ratio, so later pulses start from where the last one stopped,
        /// near 1.0.
        /// </summary>
        private float m_CurrentRatio = .5f;
        public bool IsPulsing;

        public void Pulse(int numberOfTimes)
        {
            StopAllCoroutines();
            m_Text = GetComponent<Text>();
            m_OriginalScale = m_Text.transform.localScale;
            StartCoroutine(RunPulse(numberOfTimes));
        }

        private IEnumerator RunPulse(int numberOfTimes)
        {
            IsPulsing = true;
            m_CurrentState = 1;
            m_PreviousState = 0;
            m_NumberOfPulsesComplete = 0;

            // A pulse is counted at the end of each pass, after a grow and a shrink, so a count
            // of 0 or less never ends and keeps the text pulsing.
            while (m_NumberOfPulsesComplete != numberOfTimes)
            {
                // Each loop stops within 0.1 of its bound. Starting from 0.5, growing takes about
                // nine frames to reach about 1.4, and shrinking takes about four frames to reach
                // about 1.0.
                while (Math.Abs(m_CurrentRatio - GrowthBound) > .1f)
                {
                    m_PreviousState = 0;
                    m_CurrentState = 1;
                    m_CurrentRatio = Mathf.MoveTowards(m_CurrentRatio, GrowthBound, ApproachSpeed);
                    // The scale is absolute, so the text's original scale only comes back at the
                    // end.
                    m_Text.transform.localScale = Vector3.one * m_CurrentRatio;
                    yield return new WaitForEndOfFrame();
                }
                while (Math.Abs(m_CurrentRatio - ShrinkBound) > .1f)
                {
                    m_PreviousState = 1;
                    m_CurrentState = 0;
                    m_CurrentRatio = Mathf.MoveTowards(m_CurrentRatio, ShrinkBound, ApproachSpeed);
                    m_Text.transform.localScale = Vector3.one * m_CurrentRatio;
                    yield return new WaitForEndOfFrame();
                }

                if ((m_CurrentState == 0) && (m_PreviousState == 1))
                    m_NumberOfPulsesComplete++;
            }

            m_Text.transform.localScale = m_OriginalScale;
            IsPulsing = false;
        }
    }
}
