namespace Assets
{
    /// <summary>
    /// Kind of car; each name is the name of the car's prefab, and the values run from 0 with no
    /// gaps.
    /// </summary>
    public enum CarType
    {
        CarAmbulencePrefab,
        CarPolicePrefab
    }
}
