/*
 * Reuses the whole Play Game flow with its own label and icon, changing only the game type it
 * starts to a time trial.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    public class PlayTimeTrialMenuItem : PlayGameMenuItem
    {
        #region Properties 
        public override string Text
        {
            get
            {
                return ("Time Trial");
            }
        }

        public override string IconName
        {
            get
            {
                return ("ExtendTime");
            }
        }
         
        #endregion  

        protected override void SelectGameType()
        {
            // The check repeats the one in Execute, and if it fails no game type is started.
            if (RoadManager.IsSteamClientRunning())
                RoadManager.PlayTimeTrial();
        }

    }
}
