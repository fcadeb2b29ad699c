/*
 * Gives the Steam persona name and the numeric Steam ID as the player's name and id. Both are read
 * from Steamworks on first use and kept in the fields while they are not blank. The name can't be
 * edited, and the load, save and set members do nothing.
 */
using Steamworks;

namespace Assets
{
    public class SteamPlayerNameProvider : IPlayerNameProvider
    {
        private string m_PlayerName;
        private string m_PlayerGuid;

        public string PlayerName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.m_PlayerName))
                {
                    this.m_PlayerName = SteamFriends.GetPersonaName();
                }

                return this.m_PlayerName;
            }
        }

        public string PlayerGuid
        {
            get
            {                
                if (string.IsNullOrWhiteSpace(this.m_PlayerGuid))
                {
                    // The 64-bit SteamID is stored as its decimal string.
                    this.m_PlayerGuid = SteamUser.GetSteamID().m_SteamID.ToString();
                }

                return this.m_PlayerGuid;
            }
        }

        public bool CanEditName { get { return false; } }

        public void LoadPlayerData()
        {
            
        }

        public void LoadPlayerName()
        {}

        public void Save()
        {}

        public void SetPlayerName(string newName)
        {}
    }
}
