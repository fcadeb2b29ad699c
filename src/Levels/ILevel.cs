namespace Assets.Levels
{
    /// <summary>
    /// A level the LevelManager runs: the main game or one of the tutorial levels.
    /// </summary>
    public interface ILevel
    {
        void Initialize();

        void UpdateLevel();

        string LevelCompleteMessage { get; }

        void LoadNextLevel();

        void CleanUp();

        void Reset();
    }
}
