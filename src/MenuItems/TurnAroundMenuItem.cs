/*
 * Turns the selected car around. The button shows while the character is at the roadside or in a
 * car. With U-turns left, pressing it turns the selected car around; otherwise a dialog offers the
 * store. The hint and the gold icon follow the player's U-turn count and gold status.
 */
using Assets.Characters;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    public class TurnAroundMenuItem : MenuItem
    {
        #region Overrides

        public override string Text
        {
            get
            {
                return "U Turn";
            }
        }

        public override string Hint { get { return Player.Current.NumberOfTurnAroundsRemainingLabel; } }
        
        public override void Execute()
        {

            base.Execute();

            if (Player.Current.HasTurnAroundsRemaining)
            {
                // ShouldShow allows the roadside state too, so the selected car is turned even
                // when the character is not inside it.
                RoadManager.SelectedCar.TurnAround(true);
            }
            else
            {
                Dialog.Show("Get more U Turns", "You have run out of U Turns\nYou can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        // Accepting opens the shop, and declining restores the earlier UI focus.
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
            get { return (RoadManager.Character.IsPlayerAtRoadSide || RoadManager.Character.IsPlayerInCar); }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldUTurns || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldUTurns) ? "GoldTurnAroundArrow" : "TurnAroundArrow");
            }
        }
 
        #endregion
    }
}
