/*
 * Shows a Get In button while the character can get into a train. Pressing it runs the base click
 * behaviour and boards through the character's current station.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    class GetInTrainMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();
            // The action goes through the character's current station rather than the character,
            // so that station object performs the boarding.
            RoadManager.Character.CurrentTrainStation.GetInTrain();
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
            get { return RoadManager.Character.CanGetInTrain; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "GetInTrain";
            }
        }
        #endregion
    }
}
