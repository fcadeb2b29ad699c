namespace Assets.Trains
{
    /// <summary>
    /// Platform side of a train station.
    /// </summary>
    public enum SideOfStation
    {
        Inner,
        Outer
    }
}
