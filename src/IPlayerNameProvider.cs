namespace Assets
{
    /// <summary>
    /// Supplies the player's name and id, and loads and saves them where the platform keeps them.
    /// </summary>
    public interface IPlayerNameProvider
    {
        string PlayerName { get; }

        string PlayerGuid { get; }

        bool CanEditName { get; }

        void SetPlayerName(string playerName);

        void LoadPlayerName();

        void LoadPlayerData();

        void Save();
    }
}
