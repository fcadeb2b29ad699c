namespace Assets.Characters
{
    /// <summary>
    /// Where the character is and how it is moving about.
    /// </summary>
    public enum TransportType
    {
        AtRoadSide,
        InCar,
        AtPlatform,
        WalkingToFromPlatform,
        WalkingToFromTrain,
        InTrain,
        AtHelipad,
        WalkingToFromHelicopter,
        InHelicopter,
        InPark,
        WalkingAroundPark
    }
}
