namespace Assets.RoadSegments
{
    /// <summary>
    /// Quarter of the maze, in ring order: stepping one up or down moves to a neighbouring quarter.
    /// </summary>
    public enum MazeSegment
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft
    }
}
