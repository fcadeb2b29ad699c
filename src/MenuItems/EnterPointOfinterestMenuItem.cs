/*
 * Provides an Enter button for the current point of interest. It shows only when one exists, it
 * can be entered and it is not already enabled. Pressing it runs the base behaviour and then
 * enters that point.
 */
using Assets.PointsOfInterest;

namespace Assets.MenuItems
{
    class EnterPointOfinterestMenuItem : MenuItem
    {
        #region Overrides 

        public override string Text
        {
            get
            {
                return "Enter";
            }
        }

        public override void Execute()
        {
            base.Execute();
            PointOfInterest.Current.Enter();
        }

        public override bool ShouldShow
        {
            // The null check comes first, so Current is not read further when no point of interest
            // is set.
            get { return PointOfInterest.Current != null && PointOfInterest.Current.CanEnter && !PointOfInterest.Current.IsEnabled; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "EnterPOI";
            }
        }
        #endregion
    }

}
