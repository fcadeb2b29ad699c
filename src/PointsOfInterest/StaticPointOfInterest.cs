/*
 * Point of interest fixed in place that can be entered at any time and flies the camera to a close
 * view in front of its object. Entering records the visit on the player, counts it and raises the
 * achievement event. While inside, input turns the camera in place. Leaving flies the camera back
 * to the saved position and eases the rotation back over one second.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.PointsOfInterest
{
    public class StaticPointOfInterest : PointOfInterest
    {
        /// <summary>
        ///Accidentall confysed swapping horizaontal and vertical 
        ///so just t save any changes have left as is...
        /// </summary>
        public float speedH = 2f;
        public float speedV = 2f;


        public override bool CanEnter
        {
            get { return true; }
        }

        public override bool CanInteractWith
        {
            get { return true; }
        }

        public int PointNumber { get; set; }

        public override void Enter()
        {
            base.Enter();
            // Example: an object at (10, 0, 5) facing (0, 0, 1) gives a look point of (10, 0.3, 5)
            // and a camera point of (10, 0.3, 6).
            var targetPosition = GameObject.transform.position + new Vector3(0, 0.3f, 0);
            var lookPosition = targetPosition;
            targetPosition = targetPosition + GameObject.transform.forward;
            // OnEnter is passed as the callback that runs when the snap ends.
            Assets.Camera.MobileCamera.Current.SnapCameraToLocationWithLookAtObject(targetPosition,
                                                                                    lookPosition, OnEnter);
            // Only numbers 1 to 5 set a visit flag. Any other number sets no flag but is still
            // counted below.
            switch (PointNumber)
            {
                case 1:
                    Player.Current.HasVisitedPOI1 = 1;
                    break;
                case 2:
                    Player.Current.HasVisitedPOI2 = 1;
                    break;
                case 3:
                    Player.Current.HasVisitedPOI3 = 1;
                    break;
                case 4:
                    Player.Current.HasVisitedPOI4 = 1;
                    break;
                case 5:
                    Player.Current.HasVisitedPOI5 = 1;
                    break;
            }
            // Incremented on every entry, including repeat visits to the same point.
            Player.Current.NumberOfPOIVisited++;
            PointOfInterestManager.Current.RaiseAchievementEvent();
        }

        public override void UpdateCameraPosition()
        {
            if (IsEnabled && CanInteractWith)
            {
                // Starts from the camera's current angles each time, so input adds to wherever the
                // camera already points.
                var currentCameraAngles = Assets.Camera.MobileCamera.Current.MainCamera.transform.eulerAngles;

                currentCameraAngles.y += speedH * Utilities.InputMapper.XAxisValue;
                currentCameraAngles.x += speedV * Utilities.InputMapper.ZAxisValue;
                Camera.MobileCamera.Current.MainCamera.transform.eulerAngles = new Vector3(currentCameraAngles.x, currentCameraAngles.y, 0);
            }
        }


        public override void OnLeave()
        {
            Camera.MobileCamera.Current.SnapCameraToLocationWithLookAtObject(
                CameraPositionBeforeEntering,
                GameObject.transform.position + new Vector3(0, 0.3f, 0),
                () =>
                    {
                        // Runs after the snap back ends. DORotate eases to the saved rotation over
                        // one second, and RotateMode.Fast takes the shortest way round.
                        Camera.MobileCamera.Current.MainCamera.transform.DORotate(RotationBeforeEntering.eulerAngles, 1,
                                                                               RotateMode.Fast);
                    });
        }
    }
}
