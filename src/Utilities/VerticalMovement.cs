/*
 * Bobs an object up and down on y between StartingPoisiton and EndPosition, stretching its y scale
 * while rising and shrinking it while falling.
 */
using UnityEngine;

namespace Assets.Utilities
{
    class VerticalMovement : MonoBehaviour
    {
        float m_MoveDistance = .001f;
        public float StartingPoisiton;
        public float EndPosition;
        public float Speed;
        bool m_MovingUp;

        // Use this for initialization
        void Start()
        {
            m_MovingUp = true;
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 position = this.gameObject.transform.position;
            Vector3 transformScale = gameObject.transform.localScale;
            if (m_MovingUp)
            {
                // Steps are per frame, not per second, so the speed depends on frame rate. With
                // Speed 10 the object moves 0.01 per frame and takes 100 frames to cross a range
                // of 1.
                position.y += m_MoveDistance * Speed;
                transformScale.y += .0022f * Speed;
                if (position.y >= EndPosition)
                {
                    // Reaching a bound clamps the position and flips the direction for the next
                    // frame.
                    position.y = EndPosition;
                    m_MovingUp = false;
                }
            }
            else
            {
                position.y -= m_MoveDistance * Speed;
                transformScale.y -= .0022f * Speed;
                if (position.y <= StartingPoisiton)
                {
                    position.y = StartingPoisiton;
                    m_MovingUp = true;
                }
            }
            this.gameObject.transform.position = position;
            gameObject.transform.localScale = transformScale;
        }
    }
}
