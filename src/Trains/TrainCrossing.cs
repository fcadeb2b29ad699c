/*
 * Level crossing that ties a barrier animation to a road segment's open flag. It opens on its
 * first Update, and closing it also plays a one-shot crossing sound.
 */
using System.Linq;
using Assets.RoadSegments;
using UnityEngine;

namespace Assets.Trains
{
    public class TrainCrossing : MonoBehaviour
    {
        bool m_HasOpened;
        public int RoadPositionX;
        /// <summary>
        /// Matched against the road segment's Z coordinate, not Y.
        /// </summary>
        public int RoadPositionY;
        public Animator CrossingAnimatior;
        private RoadSegment m_RoadSegment;
        public AudioSource AudioSource;

        private void Update()
        {
            //Waits one update because it takes some time for the RoadManager to generate the road segments, we wait for on update for it to finish
            if (!m_HasOpened)
            {
                OpenCrossing();
                m_HasOpened = true;
            }
        }

        public void OpenCrossing()
        {
            SetCrossingState(true);
        }
        public void CloseCrossing()
        {
            SetCrossingState(false);
        }

        void SetCrossingState(bool isOpen)
        {
            GetRoadSegment().IsOpen = isOpen;
            // The sound plays only when closing, and the source's 3D settings and volume are set
            // again each time.
            if (!isOpen && AudioSource != null)
            {
                AudioSource.minDistance = 1.0f;
                AudioSource.maxDistance = 10f;
                AudioSource.rolloffMode = AudioRolloffMode.Linear;
                AudioSource.spatialBlend = 1.0f;
                AudioSource.volume = Player.Current.GameVolume;
                AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("TrainCrossing");
                AudioSource.loop = false;
                AudioSource.Play();
            }
            CrossingAnimatior.SetBool("OpenBarrier", isOpen);
        }

        RoadSegment GetRoadSegment()
        {
            if (m_RoadSegment == null)
            {
                // Looked up once and cached; on that first lookup the segment is also flagged as a
                // crossing.
                m_RoadSegment = RoadManager.RoadSegments.FirstOrDefault(r => r.Position.x == RoadPositionX && r.Position.z == RoadPositionY);

                m_RoadSegment.IsCrossing = true;
            }
            return m_RoadSegment;
        }

    }
}
