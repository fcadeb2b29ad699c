/*
 * Shows a Get In button whenever the character reports it can get into the helicopter. Pressing it
 * runs the base click behaviour and then asks the character to board.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    class GetInHelicopterMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();
            // No ticket check is made here, so whether the button can be used depends only on
            // CanGetInHelicopter.
            RoadManager.Character.GetInHelicopter();
        }

        public override string Text
        {
            get
            {
                return "Get In";
            }
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.CanGetInHelicopter; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "GetInHelicopter";
            }
        }
        #endregion
    }
}
