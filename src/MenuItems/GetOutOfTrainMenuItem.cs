/*
 * Shows a Get Out button while the character can leave a train. Pressing it runs the base click
 * behaviour and has the character's current station take the character off the train.
 */
using Assets.RoadSegments;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    class GetOutOfTrainMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();
            RoadManager.Character.CurrentTrainStation.GetOutOfTrain();
        }

        public override string Text
        {
            get
            {
                return "Get Out";
            }
        }

        public override bool ShouldShow
        {
            // Whether the button shows is decided by the character, while the action itself goes
            // through its station.
            get { return RoadManager.Character.CanPlayerGetOutOfTrain; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "GetOutTrain";
            }
        }
        #endregion
    }
}
