namespace Assets.RoadSegments
{
    /// <summary>
    /// Whether the traffic at a junction is flowing or paused; a junction starts flowing.
    /// </summary>
    public enum TrafficFlowState
    {
        Flowing,
        Paused
    }
}
