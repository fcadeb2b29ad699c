namespace Assets.RoadSegments
{
    /// <summary>
    /// Shape of a road segment.
    /// </summary>
    public enum RoadSegmentType
    {
        None,
        Straight,
        Corner,
        TJunction,
        CrossRoads
    }
}
