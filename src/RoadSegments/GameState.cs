namespace Assets.RoadSegments
{
    /// <summary>
    /// What the game is doing: at the start menu, choosing a character, playing or paused.
    /// </summary>
    public enum GameState
    {
        StartMenu,
        CharacterSelect,
        PlayingGame,
        PlayingTutorial,
        Paused
    }
}
