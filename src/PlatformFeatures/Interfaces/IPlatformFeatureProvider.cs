namespace Assets.PlatformFeatures.Interfaces
{
    /// <summary>
    /// Features that differ between the platforms the game runs on.
    /// </summary>
    public interface IPlatformFeatureProvider
    {
        string PlatformName { get; }

        bool SupportsLiveTiles { get; }

        bool SupportsQualitySettings { get; }

        void CreateLiveTile();

        void RateApplication();

        void SendMesageToTwitter(string message);

        void SendMessageToFacebook(string message);
    }
}
