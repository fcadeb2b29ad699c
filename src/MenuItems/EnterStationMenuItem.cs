/*
 * Enters train stations, with the button shown when some station can be entered and the character
 * is at the roadside. With a train ticket left, pressing it enters the nearest station, but only
 * while a game is being played. With no tickets it offers the store. The hint shows the
 * remaining-ticket label, and the icon turns gold with gold tickets, a tutorial or the matching
 * character power-up.
 */
using Assets.Characters;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;
using Assets.Trains;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    class EnterStationMenuItem : MenuItem
    {
        #region Overrides 

        public override void Execute()
        {
            base.Execute();

            if (Player.Current.HasTrainTicketsRemaining)
            {
                if (RoadManager.IsPlayingGame)
                {
                    // The station manager picks the nearest station; this button does not choose
                    // one.
                    TrainStationManager.Current.EnterNearestStation();
                }
            }
            else
            {
                Dialog.Show("Get more tickets", "You have run out of Train Tickets. You can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        // Accepting opens the shop, and any other button restores the earlier UI
                        // focus.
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
            get { return TrainStationManager.Current.CanPlayerEnterAnyStation() && RoadManager.Character.IsPlayerAtRoadSide; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldTrainTickets || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldTrainTickets) ? "GoldEnterStation" : "EnterStation");
            }
        }
         
        public override string Hint
        {
            get { return Player.Current.NumberOfTrainTicketsRemainingLabel; }
        }
        #endregion
    }
}
