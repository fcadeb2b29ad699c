/*
 * Provides the Leave button for the current point of interest. It shows only while one is set and
 * enabled, which is the opposite state from the Enter button, and pressing it runs the base
 * behaviour and leaves that point.
 */
using Assets.PointsOfInterest;

namespace Assets.MenuItems
{
    class LeavePointOfInterestMenuItem : MenuItem
    { 
        public override string Text
        {
            get
            {
                return "Leave";
            }
        }

        public override void Execute()
        {
            base.Execute();
            PointOfInterest.Current.Leave();
        }

        public override bool ShouldShow
        {
            get { return PointOfInterest.Current != null && PointOfInterest.Current.IsEnabled; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "LeavePOI";
            }
        } 
    }

}
