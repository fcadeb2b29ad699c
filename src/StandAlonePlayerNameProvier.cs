/*
 * Supplies a player name and id without any online service, keeping both in local prefs under the
 * keys m_PlayerGuid and m_PlayerName. LoadPlayerName has to run before either getter is read.
 * Otherwise an empty field makes the getter create a new value and call Save, which writes over
 * whatever was stored.
 */
using System;
using Assets.Utilities;

namespace Assets
{
    internal class StandAlonePlayerNameProvier : IPlayerNameProvider
    {
        private string m_PlayerName;
        private string m_PlayerGuid;

        public string PlayerName
        {
            get 
            {
                if (string.IsNullOrEmpty(m_PlayerName))
                {
                    // A missing name becomes Player_ plus a number from RoadManager.Random between
                    // 100000 and 999999, for example Player_482913, and is saved at once.
                    var number = Assets.RoadSegments.RoadManager.Random.Next(100000, 999999);
                    SetPlayerName(string.Format("Player_{0}", number));
                    Save();
                }
                return this.m_PlayerName;
            }
        }

        public string PlayerGuid
        {
            get 
            {
                if (string.IsNullOrEmpty(m_PlayerGuid))
                {
                    m_PlayerGuid = Guid.NewGuid().ToString();
                    Save();
                }

                return this.m_PlayerGuid;
            }
        }

        public bool CanEditName { get { return true; } }

        /// <summary>
        /// Only sets the field, so the caller must call Save to keep the new name.
        /// </summary>
        public void SetPlayerName(string playerName)
        {
            this.m_PlayerName = playerName;
        }

        public void LoadPlayerName()
        {
            m_PlayerGuid = PlayerPrefsManager.GetString("m_PlayerGuid");
            m_PlayerName = PlayerPrefsManager.GetString("m_PlayerName");
        }

        public void LoadPlayerData()
        {}

        public void Save()
        {
            PlayerPrefsManager.SetString("m_PlayerGuid", m_PlayerGuid);
            PlayerPrefsManager.SetString("m_PlayerName", m_PlayerName);
        }
    }
}
