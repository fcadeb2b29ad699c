/*
 * Shows a Change Platform button while the character is at a platform. Pressing it runs the base
 * click behaviour and asks the character's current train station to switch platform.
 */
using Assets.RoadSegments;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    public class SwitchPlatformMenuItem : MenuItem
    {
        #region Overrides 
         
        public override string Text
        {
            get
            {
                return "Change Platform";
            }
        }

        public override void Execute()
        {
            base.Execute();
            RoadManager.Character.CurrentTrainStation.SwitchPlatoform();
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.IsAtPlatform; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                // Reuses the CrossRoad icon name, so this button looks the same as the
                // road-crossing button.
                return "CrossRoad";
            }
        }
        #endregion
    }
}
