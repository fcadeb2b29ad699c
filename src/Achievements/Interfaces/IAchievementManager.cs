using System.Collections.Generic;
using Assets.Achievements.Classes;

namespace Assets.Achievements.Interfaces
{
    /// <summary>
    /// The achievement service: takes the game's achievement events and unlocks what they earn.
    /// </summary>
    public interface IAchievementManager
    {
        IEnumerable<Achievement> Achievements { get; }

        bool LoadingComplete { get; }

        bool CanGetAchievements { get; }

        string AchievementsUnavailableMessage { get; }

        void InitiliseAchievmentList();

        void UnlockAchievments();

        void ShowAchievementNotification(Achievement achievement);

        void RaiseAchievementEvent(string eventName, Dictionary<string, object> objectsWithValues);
    }
}
