namespace Assets.Helicopter
{
    /// <summary>
    /// Whether the helicopter is on a pad or in the air.
    /// </summary>
    public enum HelicopterMovement
    {
        Landed,
        Hovering
    }
}
