namespace Assets.RoadSegments
{
    /// <summary>
    /// Direction of travel on the maze grid. None is 0, so a direction that was never set reads as
    /// None.
    /// </summary>
    public enum Direction
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
