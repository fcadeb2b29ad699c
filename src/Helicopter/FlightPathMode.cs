namespace Assets.Helicopter
{
    /// <summary>
    /// Which flight path of a helipad is in use.
    /// </summary>
    public enum FlightPathMode
    {
        TakeOff,
        Landing
    }
}
