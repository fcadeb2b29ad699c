/*
 * Moves a Unity camera from a start pose toward an end pose in fixed steps, one step per call to
 * Update. Setting IsActive to true snaps the camera to the start position and rotation and
 * precomputes a position offset (distance divided by SecondsToTransition × 30) and a rotation
 * offset (quaternion x, y, z differences divided by SecondsToTransition). The caller then calls
 * Update repeatedly with the seconds elapsed since activation. Each call adds the offsets until
 * that time passes SecondsToTransition, after which the transition marks itself complete and
 * inactive.
 */
using UnityEngine;

namespace Assets.Camera
{
    public class CameraTransition
    {
        /// <summary>
        /// Number of Update calls per second that the position offsets assume; with
        /// SecondsToTransition 10 the distance is split into 300 equal steps.
        /// </summary>
        private const float FrameRate = 30; //fps
        private  Vector3 m_CameraStartPosition;
        public  Quaternion CameraStartRotation;
        private  bool m_IsActive;
        /// <summary>
        /// Set true by Update once elapsed time exceeds SecondsToTransition; only Reset clears it,
        /// and only when autoReset was passed.
        /// </summary>
        public  bool IsComplete  { get; private set; }
        private readonly bool m_AutoReset;
         /// <summary>
         /// Position added to the camera on each Update call; filled by CalculateTranslation when
         /// the transition is activated.
         /// </summary>
         private Vector3 m_PositionTranslation;
         /// <summary>
         /// Value passed to Transform.Rotate on each Update call; zero when the start and end
         /// rotations are equal.
         /// </summary>
         private Vector3 m_RotationTranslation;
        private Vector3 m_CameraEndPosition;
        /// <summary>
        /// Must be positive, because CalculateTranslation divides by it; a change only takes effect
        /// at the next activation, when the offsets are recomputed.
        /// </summary>
        public int SecondsToTransition { get; set; }
        private Quaternion m_CameraEndRotation;
        private readonly UnityEngine.Camera m_Camera;

        /// <summary>
        /// Only stores the values; the camera is not touched until IsActive is set to true.
        /// </summary>
        public CameraTransition(UnityEngine.Camera camera,Vector3 cameraStartPosition,Vector3 cameraEndPosition, Quaternion cameraStartRotation, Quaternion cameraEndRotation, int secondsToTransition,bool autoReset)
        {
            m_CameraStartPosition = cameraStartPosition;
            m_CameraEndPosition = cameraEndPosition;
            CameraStartRotation = cameraStartRotation;
            m_CameraEndRotation = cameraEndRotation;
            m_Camera = camera;
            IsComplete = false;
            SecondsToTransition = secondsToTransition;
            m_AutoReset = autoReset;
        }

        /// <summary>
        /// Makes a completed transition eligible to play again, but only if it was built with
        /// autoReset; otherwise IsComplete stays true.
        /// </summary>
        public void Reset()
        {
            if (m_AutoReset)
                IsComplete = false;
        }

        /// <summary>
        /// Setting true snaps the camera to the start pose and recomputes the offsets; setting
        /// false only clears the flag and leaves the camera where it stopped.
        /// </summary>
        public bool IsActive
        {
            get {
                return m_IsActive;
            }
            set
            {
                m_IsActive = value;
                if (m_IsActive)
                {
                    m_Camera.transform.position = m_CameraStartPosition;
                    // Offsets must be ready before the first Update; they are recomputed from the
                    // stored poses on every activation.
                    CalculateTranslation();
                    m_Camera.transform.rotation = CameraStartRotation;
                }
            }
        }

        /// <summary>
        /// For each axis both branches reduce to (end − start) / (seconds × 30); e.g. z from
        /// 4.39096 to 11.5 over 10 s gives 7.10904 / 300 ≈ 0.0237 per call.
        /// </summary>
        private void CalculateTranslation()
        {
           
            m_PositionTranslation = new Vector3();
            if (m_CameraStartPosition.x < m_CameraEndPosition.x)
            {
                m_PositionTranslation.x = (m_CameraEndPosition.x - m_CameraStartPosition.x)/(SecondsToTransition*CameraTransition.FrameRate);
            }
            else
            {
                m_PositionTranslation.x = -(m_CameraStartPosition.x - m_CameraEndPosition.x) / (SecondsToTransition * CameraTransition.FrameRate);
            }
            if (m_CameraStartPosition.y < m_CameraEndPosition.y)
            {
                m_PositionTranslation.y = (m_CameraEndPosition.y - m_CameraStartPosition.y) / (SecondsToTransition * CameraTransition.FrameRate);
            }
            else
            {
                m_PositionTranslation.y = -(m_CameraStartPosition.y - m_CameraEndPosition.y) / (SecondsToTransition * CameraTransition.FrameRate);
            }
            if (m_CameraStartPosition.z < m_CameraEndPosition.z)
            {
                m_PositionTranslation.z = (m_CameraEndPosition.z - m_CameraStartPosition.z) / (SecondsToTransition * CameraTransition.FrameRate);
            }
            else
            {
                m_PositionTranslation.z = -(m_CameraStartPosition.z - m_CameraEndPosition.z) / (SecondsToTransition * CameraTransition.FrameRate);
            }
            
            
            
            // Rotation steps use the raw quaternion components and divide only by seconds, not by
            // the frame rate.
            m_RotationTranslation = new Vector3();
            if (CameraStartRotation.x < m_CameraEndRotation.x)
            {
                m_RotationTranslation.x = (m_CameraEndRotation.x - CameraStartRotation.x)/SecondsToTransition ;
            }
            else
            {
                m_RotationTranslation.x = (m_CameraEndRotation.x - CameraStartRotation.x )/SecondsToTransition ;
            }
            if (CameraStartRotation.y < m_CameraEndRotation.y)
            {
                m_RotationTranslation.y = (m_CameraEndRotation.y - CameraStartRotation.y) / SecondsToTransition;
            }
            else
            {
                m_RotationTranslation.y = (m_CameraEndRotation.y - CameraStartRotation.y ) / SecondsToTransition;
            }
            if (CameraStartRotation.z < m_CameraEndRotation.z)
            {
                m_RotationTranslation.z = (m_CameraEndRotation.z - CameraStartRotation.z) /SecondsToTransition ;
            }
            else
            {
                m_RotationTranslation.z = (m_CameraEndRotation.z - CameraStartRotation.z) / SecondsToTransition;
            }
            
        }

        /// <summary>
        /// timeRun is seconds since activation. Each call adds one full step no matter how much
        /// time passed, so the distance covered depends on how many calls arrive before timeRun
        /// exceeds SecondsToTransition.
        /// </summary>
        public void Update(float timeRun)
        {
            // With no camera nothing happens, so the transition never completes.
            if(m_Camera!=null)
            {
                if (timeRun <= SecondsToTransition)
                {
                    m_Camera.transform.position += m_PositionTranslation;
                    m_Camera.transform.Rotate(m_RotationTranslation);
                }
                else
                {
                    // IsComplete is set first so a caller checking it after this call sees the
                    // finished state; clearing IsActive does not move the camera.
                    IsComplete = true;
                    IsActive = false;
                }
            }
           
        }
    }
}
