/*
 * Base for pickups bound to one road segment: setup stores the segment, clears the collected flag
 * and places the subclass's pooled model at the segment position. The UpdateCollectable overloads
 * call the subclass's Collect once, when a car or walking character first stands on that segment,
 * then hide the model.
 */
using Assets.Characters;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.RoadSegments;
using System;
using UnityEngine;
using Assets.Utilities;

namespace Assets.Collectables
{
    public abstract class CollectableItem : ModelBase
    {
        private RoadSegment m_RoadSegment;
        private bool m_IsCollected;
        protected GameObject Model;
        private bool m_HasToBeCollected;

        public abstract void Collect();
        public abstract string AssetName { get; }
        
        /// <summary>
        /// Must run before Model is used, since it calls LoadModel, which reads the subclass's
        /// AssetName.
        /// </summary>
        protected void InitlizeCollectable(RoadSegment roadSegment, bool hasToCollected)
        {
            if (roadSegment == null)
            {
                throw new ArgumentException("roadSegment");
            }

            m_RoadSegment = roadSegment;
            m_IsCollected = false;
            m_HasToBeCollected = hasToCollected;
            
            LoadModel();
        }
        
        public bool HasToBeCollected
        {
            get
            {
                return m_HasToBeCollected;
            }
        }

        public bool IsCollected
        {
            get { return m_IsCollected; }
        }

        private void LoadModel()
        {
            Model = ObjectPool.GetObject(AssetName);
            Model.transform.position =  m_RoadSegment.Position;
            SetModel(Model);
        }

        public void UpdateCollectable(Car car, bool pulseText)
        {
            // The collected flag makes this fire once, even if the car stays on the segment for
            // many frames.
            if (car.CurrentRoadSegment == m_RoadSegment &&
                (!m_IsCollected))
            {
                Collect();
                m_IsCollected = true;
                Model.SetActive(false);
                car.CalculateGps();

                if (pulseText)
                    MenuControllerScript.Current.PulseCollectableText(1);
            }
        }

        public void Rotate()
        {
            // Turns 5 degrees about Y per call.
            Model.transform.Rotate(0, 5, 0);
        }

        public void UpdateCollectable(Character character)
        {
            // A character must also be walking, and no GPS update or text pulse follows.
            if (character.CurrentRoadSegment == m_RoadSegment && 
                (!m_IsCollected) && character.IsWalking)
            {
                Collect();
                m_IsCollected = true;
                Model.SetActive(false);
            }
        }

        public RoadSegment RoadSegment { get { return m_RoadSegment; } }
    }
}
