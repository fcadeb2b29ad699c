/*
 * Gives static access to a single ILeaderboardManager, which the first read of Current creates as
 * a DreamlowLeaderboardManager and later reads return again.
 */
using Assets.Leaderboards.Implemenatations.Dreamlow;
using Assets.Leaderboards.Interfaces;

namespace Assets.Leaderboards
{
    public class LeaderboardManager
    {
        private static ILeaderboardManager m_CurrentManager;

        public static ILeaderboardManager Current
        {
            get
            {
                if(m_CurrentManager == null)
                {
                    // Every board that registers in Start goes to this instance.
                    m_CurrentManager = new DreamlowLeaderboardManager();
                }
                return m_CurrentManager;
            }
        }
    }
}
