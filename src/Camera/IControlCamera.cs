namespace Assets.Camera
{
    /// <summary>
    /// A controller that moves the camera each frame while it is the current one.
    /// </summary>
    public interface IControlCamera
    {
        void UpdateCameraPosition();
    }
}
