/*
 * Shows a Leave button while the character can leave a helipad. During a game, pressing it runs
 * the base behaviour and asks the character to leave.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    public class LeaveHelipadMenuItem : MenuItem
    {
        #region Overrides

        public override void Execute()
        {
            // The base call sits inside the game check, so outside play a press does nothing at
            // all: no click sound, no IsActive toggle and no change of selected menu item.
            if (RoadManager.IsPlayingGame)
            {
                base.Execute();
                RoadManager.Character.LeaveHelipad();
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
            get { return RoadManager.Character.CanLeaveHelipad; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return "LeaveHelipad";
            }
        }
        #endregion
    }

}
