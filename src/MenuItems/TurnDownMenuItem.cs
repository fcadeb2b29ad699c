/*
 * Down button in the turn submenu. It is shown only when the selected car's next traffic flow
 * directions include Down, and highlighted while the player's chosen direction is Down.
 */
using System.Linq;
using Assets.RoadSegments;

namespace Assets.MenuItems
{
  public class TurnDownMenuItem : TurnChildMenuItem
  {
    #region Properties

    public override string Text
    {
      get { return "Down"; }
    }

    public override void Execute()
    {
      // Base handling runs before the turn is made or cleared.
      base.Execute();
      MakeTurn(Direction.Down);
    }

    public override bool ShouldShow
    {
      get
      {
        if (RoadManager.SelectedCar != null)
          return RoadManager.SelectedCar.NextTrafficFlowDirections.Any(d => d == Direction.Down);

        return false;
      }
    }

    public override bool ShouldHighlight
    {
      get { return RoadManager.SelectedCar != null && RoadManager.SelectedCar.HasUserSetChosenDirection && RoadManager.SelectedCar.PlayersChosenDirection == Direction.Down; }
    }

    public override string IconName
    {
      get
      {
        // Gold arrow when the player has gold turns or the tutorial is running.
        return Player.Current.HasGoldTurns || RoadManager.IsPlayingTutorial ? "GoldDownArrow" : "DownArrow"; 
      }
    }

  }

  #endregion
}
