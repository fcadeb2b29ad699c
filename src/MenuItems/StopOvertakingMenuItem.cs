/*
 * Shows a Stop Overtaking button while the selected car exists and is overtaking. Pressing it runs
 * the base click behaviour and stops the overtake. Its icon turns gold on the same conditions as
 * the Overtake button.
 */
using Assets.Characters;
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    public class StopOvertakingMenuItem : MenuItem
    {
        #region Overrides
        public override string Text
        {
            get
            {
                return "Stop Overtaking";
            }
        }

        public override void Execute()
        {
            base.Execute();
            RoadManager.SelectedCar.StopOvertaking();
        }

        public override bool ShouldShow
        {
            // Unlike the Overtake button, this one does not require the character to be in the
            // car.
            get { return RoadManager.SelectedCar != null && RoadManager.SelectedCar.IsOvertaking; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldOvertakes || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldOvertakes) ? "GoldStopOvertakingArrow" : "StopOvertakingArrow");
            }
        }
          
        #endregion
    }
}
