/*
 * A player name provider that reports a fixed Not Signed In name and an empty id, allows no
 * editing, and does nothing on load, save or set.
 */
namespace Assets
{
    public class XboxLivePlayerNameProvider : IPlayerNameProvider
    {
        public string PlayerName
        {
            get { return "Not Signed In"; }
        }

        public string PlayerGuid
        {
            get { return string.Empty; } 
        }

        public bool CanEditName { get { return false; } }

        public void SetPlayerName(string newName)
        {
            
        }

        public void LoadPlayerName()
        {
            
        }

        public void LoadPlayerData()
        {}

        public void Save()
        {}
    }
}
