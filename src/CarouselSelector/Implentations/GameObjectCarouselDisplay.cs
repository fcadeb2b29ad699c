/*
 * Shows one carousel item at a time. Each asset name's GameObject is fetched once from ObjectPool
 * and cached, the previously shown object is hidden, and the requested one is activated at the
 * given pose. Cleanup destroys all cached objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CarouselSelector.Interfaces;
using Assets.Utilities;
using UnityEngine;

namespace Assets.CarouselSelector.Implentations
{
    internal class GameObjectCarouselDisplay : ICarouselDiaplay
    {
        /// <summary>
        /// Maps each asset name to its single instance so that switching back reuses it.
        /// </summary>
        private Dictionary<string, GameObject> m_Pool;

        public void LoadVisualItem(string assetName, Vector3 position, Quaternion rotation)
        {
            // Hides the previous item before the next one is shown.
            if (m_DiaplyGameObject != null)
            {
                m_DiaplyGameObject.SetActive(false);
            }
            if (m_Pool == null)
            {
                m_Pool = new Dictionary<string, GameObject>();
            }

            if (m_Pool.ContainsKey(assetName))
            {
                m_DiaplyGameObject = m_Pool[assetName];
            }
            else
            {
                m_DiaplyGameObject = ObjectPool.GetObject(assetName);
                m_Pool.Add(assetName,m_DiaplyGameObject);
            }
           
            m_DiaplyGameObject.SetActive(true);
           

            m_DiaplyGameObject.transform.position = position;
            m_DiaplyGameObject.transform.rotation = rotation;
        }

        private GameObject m_DiaplyGameObject;

        public void Cleanup()
        {
            if (m_Pool == null)
                return;
            // Walks the entries backwards by index so each removal leaves the positions still to
            // be visited unchanged.
            for (int i = m_Pool.Count-1; i >= 0; i--)
            {
                var entry = m_Pool.ElementAt(i);
                UnityEngine.Object.Destroy(entry.Value);
                m_Pool.Remove(entry.Key);
            }
        }
    }
}
