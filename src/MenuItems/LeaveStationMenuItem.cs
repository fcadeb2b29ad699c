/*
 * Shows a Leave button while the character can leave a station. During a game, pressing it runs
 * the base behaviour and asks the character to leave.
 */
using Assets.RoadSegments;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    public class LeaveStationMenuItem : MenuItem
    {
        #region Overrides

        public override void Execute()
        {
            // The base call is inside the game check, so outside play the press gives no click
            // sound, no IsActive toggle and no selection change.
            if (RoadManager.IsPlayingGame)
            {
                base.Execute();
                RoadManager.Character.LeaveStation();
            }
        }
        public override string Text
        {
            get
            {
                return "Leave";
            }
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.CanPlayerLeaveStation; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return "LeaveStation";
            }
        }

        #endregion
    }
}
