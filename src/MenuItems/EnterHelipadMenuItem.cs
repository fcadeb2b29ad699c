/*
 * Offers an Enter button for helipads. It shows when some helipad or the park helipad can be
 * entered, and the character is either standing still at the roadside or in the park. During play,
 * pressing it enters a helipad if the player holds a helicopter ticket or the park helipad can be
 * entered; otherwise a dialog points to the store. The hint and the gold icon follow the player's
 * helicopter tickets.
 */
using Assets.Characters;
using Assets.Helicopter;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    public class EnterHelipadMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();

            // Because of the park-helipad check, the character can enter even with zero tickets.
            if (Player.Current.HasHelicopterTicketsRemaining || HelipadManager.Current.CanEnterParkHelipad())
            {
                // Outside a game a press with tickets does nothing beyond the base click
                // behaviour.
                if (RoadManager.IsPlayingGame)
                {
                    RoadManager.Character.EnterHelipad();
                }
            }
            else
            {
                Dialog.Show("Get more tickets", "You have run out of Helicopter Tickets. You can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        ShopScript.Show(!RoadManager.IsGamePaused);
                    }
                    else
                    {
                        UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }
                }, false, true);
            }
        }

        public override string Text
        {
            get
            {
                return "Enter";
            }
        }

        public override bool ShouldShow
        {
            get
            {
                // && binds tighter than ||, so the walking check applies only to the roadside
                // case. In the park the button shows even while the character is walking.
                return ((HelipadManager.Current.CanPlayerEnterAnyHelipads() || HelipadManager.Current.CanEnterParkHelipad()) &&
                        (RoadManager.Character.IsPlayerAtRoadSide && RoadManager.Character.IsWalking == false || RoadManager.Character.IsInPark));
            }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldHelicopterTickets || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldHelicopterTickets) ? "GoldGetInHelicopter" : "EnterHelipad");
            }
        }

        public override string Hint
        {
            get { return Player.Current.NumberOfHelicopterTicketsRemainingLabel; }
        }
        #endregion
    }

}
