/*
 * Abstract base for places the player can select and enter to take over the main camera. Each
 * instance's Update raycasts from the camera and uses the static Current property, shared by all
 * instances, so that only one point at a time is highlighted as the candidate. Enter saves the
 * camera's state and registers the point as camera controller, and Leave and ForceLeave hand
 * control back. Subclasses supply the entry rules, the per-update camera motion and the leave
 * behaviour.
 */
using Assets.Camera;
using Assets.MenuItems.NewUI.ButtonMenu;
using UnityEngine;

namespace Assets.PointsOfInterest
{
    public abstract class PointOfInterest : IControlCamera
    {
        public bool IsEnabled;
        protected Vector3 CameraPositionBeforeEntering;
        protected Quaternion RotationBeforeEntering;

        public GameObject GameObject;

        public abstract bool CanEnter { get; }
        public abstract bool CanInteractWith { get; }


        /// <summary>
        /// Shared by every instance. It holds the highlighted candidate, and while that point's
        /// IsEnabled is true, the point the player is inside. Neither leave method clears it.
        /// </summary>
        public static PointOfInterest Current { get; set; }
        public cakeslice.Outline OutLine { get; set; }


        public void SetGameObject(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public virtual void Enter()
        {
            RemoveHighlight();
            MenuControllerScript.ShowHud = false;
            IsEnabled = true;
            var currentGameCameraPosition = GameObject.transform.position;
            // The saved position is the point's own x and z at the camera's height, not the
            // camera's full position.
            CameraPositionBeforeEntering = currentGameCameraPosition;
            CameraPositionBeforeEntering.y = Camera.MobileCamera.Current.MainCamera.transform.position.y;
            RotationBeforeEntering = Camera.MobileCamera.Current.MainCamera.transform.rotation;
            Camera.MobileCamera.Current.StopCameraFollowingObject();
            Camera.MobileCamera.Current.AddCameraController(this);
        }

        public virtual void OnEnter()
        {
        }

        /// <summary>
        /// Gives up control without calling the OnLeave hook or re-highlighting. It also clears the
        /// camera's look-at target and unparents the camera.
        /// </summary>
        public void ForceLeave()
        {
            IsEnabled = false;
            Camera.MobileCamera.Current.ClearLookAtTarget();
            Camera.MobileCamera.Current.RemoveCameraController();
            Camera.MobileCamera.Current.MainCamera.transform.rotation = RotationBeforeEntering;
            Camera.MobileCamera.Current.MainCamera.transform.SetParent(null);
        }

        public void Leave()
        {
            AddHighlight();
            IsEnabled = false;
            Camera.MobileCamera.Current.RemoveCameraController();
            OnLeave();
        }

        public abstract void UpdateCameraPosition();

        public abstract void OnLeave();

        public void Update()
        {
            // Returns early while a point is entered or while another point holds Current. So only
            // the candidate tests the ray, or every point does when Current is null. Example: with
            // A as Current, B returns here, and A clears Current once the ray leaves it.
            if ((Current != null && Current.IsEnabled) || (Current != null && Current != this))
            {                
                return;
            }

            GameObject selectedGameObject;
            if (Camera.MobileCamera.Current.GetRayCastObject(out selectedGameObject))
            {
                if (selectedGameObject == GameObject && CanEnter)
                {
                    if (Current != this)
                    {
                        Current = this;
                        AddHighlight();
                    }
                }
                else
                {
                    Current = null;
                    RemoveHighlight();
                }
            }
            else
            {
                Current = null;
                RemoveHighlight();
            }
        }

        private void AddHighlight()
        {
            if (OutLine != null)
            {
                OutLine.Add();
            }
        }

        private void RemoveHighlight()
        {
            if (OutLine != null)
            {
                OutLine.Remove();
            }
        }
    }
}
