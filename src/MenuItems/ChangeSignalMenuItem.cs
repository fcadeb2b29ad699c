/*
 * Shows a Switch button while any train signal point is selected. Pressing it runs the base click
 * behaviour and then cycles the directions of a selected signal.
 */
using System.Linq;
using Assets.Trains;
using Assets.Trains.Signals;

namespace Assets.MenuItems
{
    public class ChangeSignalMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();
            // FirstOrDefault takes the first selected signal in list order, so if several are
            // selected only that one cycles.
            TrainStationManager.Current.SignalPoints.FirstOrDefault(s => s.IsSelected).CycleDirections();
        }

        public override string Text
        {
            get { return "Switch"; }
        }

        public override bool ShouldShow
        {
            get { return TrainStationManager.Current.SignalPoints.Any(s => s.IsSelected); }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get { return ("switch"); }
        }

        #endregion
    }
}
