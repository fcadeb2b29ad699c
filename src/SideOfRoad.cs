namespace Assets
{
    /// <summary>
    /// Side of the road the traffic drives on; saved as an int (0 left, 1 right).
    /// </summary>
    public enum SideOfRoad
    {
        Left,
        Right
    }
}
