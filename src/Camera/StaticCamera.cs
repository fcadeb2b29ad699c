using UnityEngine;

namespace Assets.Camera
{
    /// <summary>
    /// A controller that leaves the camera exactly where it is.
    /// </summary>
    public class StaticCamera : IControlCamera
    {
        public void UpdateCameraPosition()
        {
            // do nothing in this camera
        }
    }
}
