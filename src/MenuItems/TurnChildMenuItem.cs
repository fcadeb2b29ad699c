/*
 * Shared behaviour for the four direction buttons under the turn menu: a press picks that
 * direction for the selected car, spending a turn if any remain, or clears an existing choice. It
 * assumes RoadManager.SelectedCar is set.
 */
using System.Linq;
using Assets.MenuItems.Dialogs;
using Assets.RoadSegments;

namespace Assets.MenuItems
{
  public abstract class TurnChildMenuItem : MenuItem
  {
    public void MakeTurn(Direction direction)
    {
      // A press while any direction is already chosen clears it, whichever button was pressed.
      if (!RoadManager.SelectedCar.HasUserSetChosenDirection)
      {
        if (Player.Current.HasTurnsRemaining)
          RoadManager.SelectedCar.SetChosenDirection(direction);
        else
        {
          // Only an OK button is offered. Accepting opens the shop; otherwise focus goes back to
          // the last saved selection.
          Dialog.Show("Get more Turns", "You have run out of Turns\nYou can get more from the store", "OK", "", dialogResult =>
          {
            if (dialogResult == DialogResult.Accepted)
              Store.ShopScript.Show(!RoadManager.IsGamePaused);
            else
              NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
          }, false, true);
        }
      }
      else
        RoadManager.SelectedCar.DeselectChosenDirection();
    }
  }
}
