/*
 * Switchable signal point with two directions, "Train3" at angle 16 and "Train2" at angle 0; it
 * starts on the first.
 */
using System.Collections.Generic;

namespace Assets.Trains.Signals
{
    public class MainGameSouthSignalPoint : SignalPoint
    {
        public override Dictionary<string, float> PossibleDirections()
        {
            return new Dictionary<string, float>()
            {
                {"Train3", 16}, {"Train2", 0 }
            };
        }

        public override bool CanToggleDirection()
        {
            return true;
        }
    }
}
