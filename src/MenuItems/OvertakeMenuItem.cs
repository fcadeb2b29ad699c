/*
 * Lets the selected car overtake. The button shows while the character is in a car and the
 * selected car exists and is not already overtaking. With overtakes left, pressing it starts an
 * overtake on the selected car; otherwise a dialog offers the store. The hint and the gold icon
 * follow the player's overtake count and gold status.
 */
using Assets.Characters;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;

namespace Assets.MenuItems
{
    public class OvertakeMenuItem : MenuItem
    {
        #region Overrides

        public override string Text
        {
            get
            {
                return "Overtake";
            }
        }

        public override string Hint { get { return Player.Current.NumberOfOvertakesRemainingLabel; } }

        public override void Execute()
        {

            base.Execute();

            // Unlike the boost button, there is no readiness check on the car and no achievement
            // event here.
            if (Player.Current.HasOvertakesRemaining)
            {
                RoadManager.SelectedCar.Overtake();
            }
            else
            {
                Dialog.Show("Get more Overtakes", "You have run out of Overtakes\nYou can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        // Accepting opens the shop, and declining restores the previous UI focus.
                        ShopScript.Show(!RoadManager.IsGamePaused);
                    }
                    else
                    {
                        UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }

                }, false, true);
            }
        }

        public override bool ShouldShow
        {
            // While the car is overtaking this button hides and StopOvertakingMenuItem shows,
            // because that button's condition is the opposite one on the same flag.
            get { return RoadManager.Character.IsPlayerInCar && RoadManager.SelectedCar != null && !RoadManager.SelectedCar.IsOvertaking; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldOvertakes || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldOvertakes) ? "GoldOvertakeArrow" : "OvertakeArrow");
            }
        }
 
        #endregion
    }
}
