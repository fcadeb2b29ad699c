/*
 * Toll booth built from a pooled prefab. Its gate state is driven by an Animator bool, and it
 * inherits listener support from NotifierBase. Because it is a ScriptableObject, it is made with
 * CreateInstance, not new.
 */
using Assets.ObserverPattern;
using Assets.Utilities;
using UnityEngine;

namespace Assets.RoadSegments
{
    public class TollBooth : NotifierBase
    {
        private Animator m_Animator;
        public TollBoothScript TollBoothScript;

        public void SetGameObject(GameObject gameObject)
        {
             // The first Animator found on the prefab or its children, or null if there is none,
             // in which case Open does nothing.
             m_Animator = gameObject.GetComponentInChildren<Animator>();            
        }

        public void Open()
        {
            if (m_Animator != null)
            {
                m_Animator.SetBool("IsOpen", true);
            }
        }

        public void Close()
        {
            m_Animator.SetBool("IsOpen", false);
        }

        public static TollBooth Create(Vector3 position,float rotationAngle, bool includeCanvas)
        {
            GameObject gameObject = ObjectPool.GetObject("TollBoothPrefab");
            gameObject.transform.position = position;
            // Rotate adds to the pooled object's current rotation rather than setting it.
            gameObject.transform.Rotate(0, 0, rotationAngle);
            TollBooth newBooth = CreateInstance<TollBooth>();
            newBooth.SetGameObject(gameObject);

            // Without the canvas, TollBoothScript stays null.
            if (includeCanvas)
            {
                GameObject canvas = ObjectPool.GetObject("TollBoothCanvas");
                newBooth.TollBoothScript = canvas.GetComponent<TollBoothScript>();
            }
            return newBooth;
        }
    }
}
