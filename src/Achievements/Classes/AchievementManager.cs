/*
 * Holds one Steam-backed achievement manager in a static field and hands it out through Current.
 * Unlock in the achievement base class reaches notifications through it.
 */
using Assets.Achievements.Interfaces;
using UnityEngine;

namespace Assets.Achievements.Classes
{
    public class AchievementManager : ScriptableObject
    {
        #region Current instance

        private static IAchievementManager m_Current;

        public static IAchievementManager Current
        {
            get
            {
                // The first read creates the instance; later reads return that same stored
                // instance.
                if (m_Current == null)
                {
                    SetManager();
                }
                return m_Current;
            }
        }

        private static void SetManager()
        {
            m_Current = CreateInstance<SteamAchievementManager>();
        }

        #endregion Current instance
    }
}
