/*
 * Menu item shown only while the character is in the park; pressing it runs base handling and then
 * starts the character's walk around the park. It is never highlighted.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
  class WalkInParkMenuItem : MenuItem
  {
    public override void Execute()
    {
      base.Execute();
      RoadManager.Character.WalkAroundPark();
    }

    #region Properties

    public override string Text
    {
      get { return "Walk"; }
    }

    public override bool ShouldShow
    {
      get { return RoadManager.Character.IsInPark; }
    }

    public override bool ShouldHighlight
    {
      get { return false; }
    }

    public override string IconName
    {
      get { return "Walk"; }
    }

    #endregion
  }
}
