/*
 * Signal point that chooses which track a train takes next and shows that choice. On Start it
 * registers with TrainStationManager and caches the first entry of PossibleDirections.
 * CycleDirections steps through the entries, wrapping around, and turns the hinge image to the
 * chosen entry's angle. Each frame, unless the game is paused, a camera raycast that hits this
 * object shows its canvas, and a hit on anything else hides it.
 */
using Assets.RoadSegments;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Trains.Signals
{
    public abstract class SignalPoint : MonoBehaviour
    {
        public GameObject SignalPointCanvas;
        public GameObject ImageHinge;

        public bool IsSelected;
        public string StartingTrackName;
       

        /// <summary>
        /// Position within PossibleDirections. It is kept next to the cached pair so that cycling
        /// can move on to the next entry.
        /// </summary>
        int m_SelectedDirectionIndex;
        KeyValuePair<string,float> m_DirectionToFollow;

        public abstract Dictionary<string, float> PossibleDirections();

        public abstract bool CanToggleDirection();

        #region Track to follow next


        private void Start()
        {
            TrainStationManager.Current.AddSignalpoint(this);
            m_SelectedDirectionIndex = 0;
            m_DirectionToFollow = PossibleDirections().ElementAt(m_SelectedDirectionIndex);

        }

        public string TrackToFollow
        {
            get
            {
                return m_DirectionToFollow.Key;
            }
        }

        public float SignalDirection
        {
            get
            {
                return m_DirectionToFollow.Value;
            }
        }


        public void CycleDirections()
        {
            if (CanToggleDirection())
            {
                m_SelectedDirectionIndex++;

                // Wraps past the last entry: with two directions the index goes 0, 1, then back to
                // 0.
                if (m_SelectedDirectionIndex > (PossibleDirections().Count() - 1))
                {
                    m_SelectedDirectionIndex = 0;
                }

                m_DirectionToFollow = PossibleDirections().ElementAt(m_SelectedDirectionIndex);
                SetImage();
            }

        }
        #endregion

        #region Closer = Touching Logic

        void Update()
        {
            if (!RoadManager.IsGamePaused)
            {
                GameObject hitobject;
                // When the ray hits nothing, the canvas keeps its previous state.
                if (Camera.MobileCamera.Current.GetRayCastObject(out hitobject))
                {
                    if (hitobject == gameObject)
                    {
                        SetCanvas(true);
                    }
                    else
                    {
                        SetCanvas(false);
                    }
                }
            }
        }

        void SetCanvas(bool isSelected)
        {
            IsSelected = isSelected;
            SignalPointCanvas.gameObject.SetActive(isSelected);
            SetImage();
        }

        #endregion

        public void SetImage()
        {
            if (ImageHinge != null)
            {
                // Reads the selected direction's value as degrees about Y, negated, with a fixed
                // 90 degrees on X; a value of 16 gives Euler(90, -16, 0).
                ImageHinge.gameObject.transform.rotation = Quaternion.Euler(90, -SignalDirection, 0);
            }
        }
    }
}
