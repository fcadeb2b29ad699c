using UnityEngine;

namespace Assets.Camera
{
    public class FreeRoamCamera : MonoBehaviour, IControlCamera
    {
        float m_Heading;
        float m_Pitch;
        float SensitivityX = 0.5f;
        float SensitivityY = 0.5f;
        private Transform m_Transform;
       
        void Start()
        {
            this.SetCamera();
        }
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                this.SensitivityX = 0.1f;
                this.SensitivityY = 0.1f;
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                this.SensitivityX = 2.0f;
                this.SensitivityY = 2.0f;
            }
            if (Input.GetKeyDown(KeyCode.KeypadMinus))
                ChangeHeight(-0.1f);

            if (Input.GetKeyDown(KeyCode.KeypadPlus))
                ChangeHeight(0.1f);

            // Keypad height changes above still apply without a button held; axis movement needs
            // at least one mouse button.
            if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
                return;

            float aX = Input.GetAxis("Horizontal") * this.SensitivityX;

            float aY = Input.GetAxis("Vertical") * this.SensitivityY;

            // Must be checked before the single-button cases, since each of those would also match
            // when both are held.
            if (Input.GetMouseButton(0) && Input.GetMouseButton(1))
            {
                Strafe(aX);
                ChangeHeight(aY);
                return;
            }
            if (Input.GetMouseButton(0))
            {
                MoveForwards(aY);
                ChangeHeading(aX);
                return;
            }
            if (Input.GetMouseButton(1))
            {
                ChangeHeading(aX);
                ChangePitch(-aY);
            }
        }
        /// <summary>
        /// Forward is flattened to the ground plane, so looking down does not move the camera down;
        /// when looking straight down the flattened vector normalizes to zero and nothing moves.
        /// </summary>
        private void MoveForwards(float amount)
        {
            Vector3 flatForward = m_Transform.forward;
            flatForward.y = 0.0f;
            flatForward.Normalize();
            m_Transform.position += amount * flatForward;
        }

        private void Strafe(float amount)
        {
            m_Transform.position += amount * m_Transform.right;
        }

        private void ChangeHeight(float amount)
        {
            m_Transform.position += amount * Vector3.up;
        }

        private void ChangeHeading(float amount)
        {
            m_Heading += amount;
            WrapAngle(ref m_Heading);
            m_Transform.localEulerAngles = new Vector3(m_Pitch, m_Heading, 0);
        }

        private void ChangePitch(float amount)
        {
            m_Pitch += amount;
            WrapAngle(ref m_Pitch);
            m_Transform.localEulerAngles = new Vector3(m_Pitch, m_Heading, 0);
        }
        /// <summary>
        /// Shifts by 360 at most once per call, which suffices for the small per-frame steps; e.g.
        /// 361 becomes 1 and −361 becomes −1.
        /// </summary>
        public static void WrapAngle(ref float angle)
        {
            if (angle < -360F)
                angle += 360F;
            if (angle > 360F)
                angle -= 360F;
        }

        #region Inteface Implementation
        /// <summary>
        /// Runs the same input handling as the per-frame Update.
        /// </summary>
        public void UpdateCameraPosition()
        {
            this.Update();
        }

        /// <summary>
        /// Must run before any movement, since m_Transform is null until it does.
        /// </summary>
        public void SetCamera()
        {
            this.m_Transform = MobileCamera.Current.MainCamera.transform;
            // Heading and pitch start from the camera's own, so the first turn does not snap it.
            this.m_Heading = this.m_Transform.localEulerAngles.y;
            this.m_Pitch = this.m_Transform.localEulerAngles.x;
        }
        #endregion
    }
}
