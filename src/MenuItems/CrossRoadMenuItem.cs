/*
 * Lets the character cross the road, and the button appears only while the character stands at the
 * roadside. Pressing it runs the shared base behaviour. With road crosses left, the character
 * crosses only if it is not already walking and a game is being played. With none left, a dialog
 * offers the store instead. The icon turns gold on the same kind of three-way condition the other
 * power-up buttons use.
 */
using Assets.Characters;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.RoadSegments;
using Assets.Store;
using Assets.MusicAndSound;

namespace Assets.MenuItems
{
    class CrossRoadMenuItem : MenuItem
    {
        #region Overrides 

        public override string Text
        {
            get
            {
                return "Cross Road";
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (Player.Current.HasRoadCrossesRemaining)
            {
                // A press made while walking or outside a game is ignored, and no dialog is shown.
                if (RoadManager.Character.IsWalking == false && RoadManager.IsPlayingGame)
                {
                    RoadManager.Character.CrossRoad();
                }
            }
            else
            {
                Dialog.Show("Get more Road Crosses", "You have run out of Road Crosses. You can get more from the store", "OK", "", buttonPressed =>
                {
                    if (buttonPressed == DialogResult.Accepted)
                    {
                        // Accepting opens the shop, passing whether the game is currently
                        // unpaused.
                        ShopScript.Show(!RoadManager.IsGamePaused);
                    }
                    else
                    {
                        // Declining or closing the dialog restores the UI focus that was selected
                        // before it opened.
                        UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }
                }, false, true);
            }
        }

        public override string Hint
        {
            get { return Player.Current.NumberOfRoadCrossesReminaingLabel; }
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.IsPlayerAtRoadSide; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return ((Player.Current.HasGoldCrossRoad || RoadManager.IsPlayingTutorial || CharacterPowerUp.Current.HasGoldRoadCrosses) ? "GoldCrossRoad" : "CrossRoad");
            }
        }
        #endregion
    }
}
