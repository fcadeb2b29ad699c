/*
 * Groups one or more GameObjects treated as a single model and keeps their Renderers for bounds
 * tests. SetModel adds to the group, SetActive and CleanUp act on every object, and
 * PointObjectAtTarget turns only the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Utilities
{
    public class ModelBase : ScriptableObject
    {
        private List<GameObject> m_GameObjects;
        private List<Renderer> m_Renderers;
        public bool CouldCollideWithCamera;

        public ModelBase()
        {
            m_GameObjects = new List<GameObject>();
            m_Renderers = new List<Renderer>();
        }

        public void SetModel(GameObject model)
        {
            if (m_GameObjects == null)
                m_GameObjects = new List<GameObject>();

            if (m_Renderers == null)
                m_Renderers = new List<Renderer>();

            m_GameObjects.Add(model);
            // A model without a Renderer adds no entry, so DoesModelContainPosition skips it.
            var renderer = model.GetComponent<Renderer>();
            if (renderer != null)
                m_Renderers.Add(renderer);
        }

        public void CleanUp()
        {
            if (m_GameObjects != null)
            {
                // Walking backwards keeps indices valid while entries are removed. Already
                // destroyed entries are removed too, leaving the list empty.
                for (int i = m_GameObjects.Count - 1; i >= 0; i--)
                {
                    var modelToDestroy = m_GameObjects.ElementAt(i);
                    if (modelToDestroy != null)
                    {
                        Destroy(modelToDestroy);
                    }
                    m_GameObjects.Remove(modelToDestroy);
                }
            }
        }

        public void SetActive(bool isActive)
        {
            for (int i = 0; i < m_GameObjects.Count; i++)
            {
                m_GameObjects[i].SetActive(isActive);
            }
        }

        /// <summary>
        /// True when any renderer's world bounding box holds the point. These boxes are
        /// axis-aligned, so a rotated model covers more space than its mesh.
        /// </summary>
        public bool DoesModelContainPosition(Vector3 position)
        {
            var containsPosition = false;
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                if (m_Renderers[i].bounds.Contains(position))
                {
                    containsPosition = true;
                }
            }
            
            return containsPosition;
        }

        public void PointObjectAtTarget(Vector3 target, float rotationSpeed)
        {
            // Throws on an empty model, since First needs an element.
            var firstGameObject = m_GameObjects.First();

            // Using the object's own height keeps the turn flat, around the vertical axis. A
            // target straight above or below gives a zero direction and no turn.
            var desiredPosition = new Vector3(target.x, firstGameObject.transform.position.y, target.z);
            var direction = (desiredPosition - firstGameObject.transform.position).normalized;

            if (direction.Equals(Vector3.zero))
            {
                return;
            }

            var desiredRotation = Quaternion.LookRotation(direction);
            // Slerp moves a fraction of the remaining angle each frame; at rotationSpeed 5 and 60
            // fps that fraction is about 0.08, so the turn eases out.
            firstGameObject.transform.rotation = Quaternion.Slerp(firstGameObject.transform.rotation, desiredRotation, Time.deltaTime * rotationSpeed);
        }
    }
}
