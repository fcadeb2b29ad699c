namespace Assets.RoadSegments
{
    /// <summary>
    /// Area of the city a road segment belongs to.
    /// </summary>
    public enum RoadArea
    {
        MainCity,
        SouthCity,
        OldTown
    }
}
