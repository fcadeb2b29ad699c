/*
 * Shows a Get Out button while the character rides in a car. Pressing it runs the base click
 * behaviour and lets the character out if it may leave.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    public class GetOutOfCarMenuItem : MenuItem
    {
        #region Overrides 
        public override string Text
        {
            get
            {
                return "Get Out";
            }
        }

        public override void Execute()
        {
            base.Execute();

            // The character's CanGetOutOfCar is checked again on each press. A refused press still
            // plays the click and toggles IsActive through the base call.
            if (RoadManager.Character.CanGetOutOfCar())
            {
                RoadManager.Character.GetOutOfCar(null);
            }
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.IsPlayerInCar; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "GetOutArrow";
            }
        }
        #endregion
    }
}
