/*
 * Hooks an achievement view into the dialog lifecycle. Once the prefab has loaded, it registers a
 * reload for reconnects and loads the achievements. On every update it asks the script to show
 * them. Nothing happens unless the dialog's script is an AchievementDialogScript.
 */
namespace Assets.MenuItems.Dialogs
{
    using Assets.Achievements.UIScripts;
    using Assets.Levels.SceneScripts;

    using UnityEngine;

    public class AchievementDialog : Dialog
    {
       public override void PrefabLoaded()
        {
            AchievementDialogScript achievementscript = this.DialogScript as AchievementDialogScript;

            if (achievementscript != null)
            {
                LevelManager.AddReconnectAction(achievementscript.ReloadAchievements);
                achievementscript.LoadAchievements();
            }
        }

        public override void Update()
        {
            AchievementDialogScript achievementscript = this.DialogScript as AchievementDialogScript;

            if (achievementscript != null)
            {
                achievementscript.ShowAchievements();
            }
        }
    }
}
