namespace Assets
{
    /// <summary>
    /// How a car is moving, for its engine sounds.
    /// </summary>
    public enum CarMovement
    {
        Stationary,
        Moving,
        Accelerating,
        Speeding
    }
}
