/*
 * Parent menu item for turning: it owns the four direction buttons and, on press, shows or hides
 * them and tells the selected car the direction button was used. It is available while the player
 * is at the roadside or in a car, and its hint shows the turns remaining.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
  public class TurnMenuItem : MenuItem
  {
    public TurnMenuItem()
    {
      // Children are added in the order left, up, down, right.
      AddChild(new TurnLeftMenuItem(), false);
      AddChild(new TurnUpMenuItem(), false);
      AddChild(new TurnDownMenuItem(), false);
      AddChild(new TurnRightMenuItem(), false);
    }
    #region Properties

    public override string Text
    {
      get { return "Direction"; }
    }

    public override string Hint
    {
      get
      {
        return Player.Current.NumberOfTurnsRemainingLabel; 
      }
    }

    public override void Execute()
    {
      // Child visibility is toggled before base handling, and the car is notified last.
      MenuItemScript.ToggleChildrenVisibility();
      base.Execute();
      RoadManager.SelectedCar.UserToggledDirectionButton();
    }

    public override bool ShouldShow
    {
      get
      {
        return RoadManager.Character.IsPlayerAtRoadSide || RoadManager.Character.IsPlayerInCar;
      }
    }

    public override bool ShouldHighlight
    {
      // Never highlighted itself; the chosen direction is marked on its children.
      get { return false; }
    }

    public override string IconName
    {
      get { return Player.Current.HasGoldTurns || RoadManager.IsPlayingTutorial ? "GoldTurns" : "Turns"; }
    }

    #endregion
  }
}
