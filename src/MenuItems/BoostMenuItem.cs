/*
 * Gives the selected car a boost. The label reads Boosting while that car is boosting, and the
 * hint shows the player's remaining-boost label. The icon turns gold when the player has gold
 * boots, a tutorial is playing or the character power-up has gold boosts. Execute first runs the
 * shared base behaviour. It then either boosts the car and sends the used counts of boosts,
 * overtakes and U-turns to the achievement system, or, when no boosts remain, offers the store in
 * a dialog.
 */
using System.Collections.Generic;
using Assets.Achievements.Classes;
using Assets.Characters;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    public class BoostMenuItem : MenuItem
    {
        #region Overrides 

        public override string Text
        {
            get
            {
                string text = "Boost";

                // The null check lets the label be read when no car is selected, and in that case
                // it stays Boost.
                if (RoadManager.SelectedCar != null && RoadManager.SelectedCar.IsBoosting)
            {
                    text = "Boosting";
                }

                return text;
            }
        }

        public override string Hint
        {
            get { return Player.Current.NumberOfBoostsRemainingLabel;  }
        }

        public override void Execute()
        {
            base.Execute();

            // Remaining boosts are checked before the car's own CanBoost. So the store dialog
            // appears only when the player has none left, and a car that cannot boost at the
            // moment just ignores the press.
            if (Player.Current.HasBoostRemaining)
            {
                if (RoadManager.SelectedCar.CanBoost)
                {
                    RoadManager.SelectedCar.Boost();

                    Dictionary<string, object> values = new Dictionary<string, object>
                    {
                        { "NumberOfBoostsUsed", Player.Current.NumberOfBoostsUsed },
                        { "NumberOfOvertakesUsed", Player.Current.NumberOfOvertakesUsed },
                        { "NumberOfUTurnsUsed", Player.Current.NumberOfUTurnsUsed }
                    };
                    // The counters are read after Boost() has been called. The event name and the
                    // dictionary keys are strings that whoever handles achievements must match.
                    AchievementManager.Current.RaiseAchievementEvent("UsedOnPowerUp", values);
                }
            }
            else
            {
                Dialog.Show("Get more Boosts", "You have run out of Boosts\nYou can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        // Accepting opens the shop, passing true only when the game is not already
                        // paused.
                        ShopScript.Show(!RoadManager.IsGamePaused);
                    }
                    else
                    {
                        // Any other result puts UI focus back on the object that was selected
                        // before the dialog opened.
                        UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }
                }, false, true);
            }
        }

        public override bool ShouldShow
        {
            // The button shows whether the character is waiting at the roadside or riding in a
            // car.
            get { return RoadManager.Character.IsPlayerAtRoadSide || RoadManager.Character.IsPlayerInCar; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldBoots || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldBoosts) ? "GoldBoostArrow" : "BoostArrow");
            }
        }

        #endregion
    }
}
