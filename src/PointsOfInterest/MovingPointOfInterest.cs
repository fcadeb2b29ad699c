/*
 * Point of interest on a moving object. Entering parents the main camera to that object at a fixed
 * local offset, so the camera rides along with it. Input rotation is added up into an offset that
 * is applied on top of the object's own angles at each update, so the view turns with the object.
 * Leaving unparents the camera and restores the rotation saved by the base Enter.
 */
using Assets.RoadSegments;
using UnityEngine;

namespace Assets.PointsOfInterest
{
    public class MovingPointOfInterest : PointOfInterest
    {
        /// <summary>
        /// Set by SetLocalCameraOffset. It must be set before Enter for the camera to sit away from
        /// the object's origin.
        /// </summary>
        private Vector3 m_LocalPositionOffset;

        /// <summary>
        ///Accidentall confysed swapping horizaontal and vertical 
        ///so just t save any changes have left as is...
        /// </summary>
        public float speedH = 2f;
        public float speedV = 2f;

        /// <summary>
        /// Running total of input rotation. It is never reset, so the look direction carries over
        /// from one visit to the next.
        /// </summary>
        private Vector3 m_RotationEulers;

        public override bool CanEnter
        {
            get { return RoadManager.Character.IsPlayerInTrain; }
        }

        public override bool CanInteractWith
        {
            get { return true; }
        }

        public override void UpdateCameraPosition()
        {
            if (IsEnabled && CanInteractWith)
            {                
                // With speedH 2 and an axis value of 0.5, the yaw offset grows by 1 degree per
                // call.
                m_RotationEulers.y += speedH* Utilities.InputMapper.XAxisValue;
                m_RotationEulers.x += speedV*Utilities.InputMapper.ZAxisValue;
                var currentCameraAngles = GameObject.transform.eulerAngles + m_RotationEulers;
                // The z angle is forced to 0 so the camera never rolls.
                Camera.MobileCamera.Current.MainCamera.transform.eulerAngles = new Vector3(currentCameraAngles.x, currentCameraAngles.y, 0);
            }
        }

        public override void Enter()
        {
            // There is no snap animation here, so OnEnter runs at once.
            base.Enter();
            OnEnter();
        }

        public override void OnEnter()
        {
            var mainCamera = Camera.MobileCamera.Current.MainCamera;
            mainCamera.transform.position = Vector3.zero;
            mainCamera.transform.SetParent(GameObject.transform);
            mainCamera.transform.localPosition = m_LocalPositionOffset;
        }

        public override void OnLeave()
        {
            Camera.MobileCamera.Current.MainCamera.transform.SetParent(null);
            Camera.MobileCamera.Current.RemoveCameraController();
            Camera.MobileCamera.Current.MainCamera.transform.rotation = RotationBeforeEntering;
        }

        public void SetLocalCameraOffset(Vector3 offset)
        {
            m_LocalPositionOffset = offset;
        }
    }
}
