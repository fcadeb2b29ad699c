/*
 * Tracks UI focus for keyboard and gamepad use. Before a new object is selected, the current
 * selection is pushed onto a list, and later the list is popped back to the newest entry that is
 * still active. It also wires buttons into wrap-around navigation rings. The list is static and
 * shared by every caller; SetSelectedGameObject creates it on first use, and
 * ClearPreviosulyHighlighedItems empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.RoadSegments;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.MenuItems.NewUI
{
  public static class UiFocusHelper
  {
    #region Fields

    /// <summary>
    /// Used as a stack: new entries go on the end and restores take the last one. Each object
    /// appears at most once.
    /// </summary>
    private static List<GameObject> m_PreviosulySelectedGameObjects;

    #endregion

    #region Methods

    public static void SetSelectedGameObject(GameObject gameObject)
    {
      if (m_PreviosulySelectedGameObjects == null) ClearPreviosulyHighlighedItems();

      // The current selection is recorded only if not already on the list, so the same object is
      // never stacked twice.
      if (!m_PreviosulySelectedGameObjects.Contains(CurrentSelectedGameObject))
          m_PreviosulySelectedGameObjects.Add(CurrentSelectedGameObject);

      EventSystem.current.SetSelectedGameObject(gameObject); 
    }

    public static bool IsObjectCurrentlySelected(GameObject gameObject)
    {
      return CurrentSelectedGameObject == gameObject;
    }
     

    public static void ResetPreviouslySelectedGameObject()
    {
      // Pops until an entry can be restored. Inactive entries are dropped and the next is tried,
      // except menu prefab clones, which fall back to the first menu item. Null entries are
      // dropped and the walk repeats.
      if (m_PreviosulySelectedGameObjects != null && m_PreviosulySelectedGameObjects.Any())
      {
        var lastSelectedGameObject = NextGameObjectToGoBackTo;
        if (lastSelectedGameObject != null)
        {
          if (lastSelectedGameObject.activeInHierarchy)
          {
            EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
            m_PreviosulySelectedGameObjects.Remove(lastSelectedGameObject);
            return;
          }

          m_PreviosulySelectedGameObjects.Remove(lastSelectedGameObject);
          if (lastSelectedGameObject.name == "MenuItemPrefab(Clone)" || lastSelectedGameObject.name == "ChildButtonPrefab(Clone)")
          {
            ButtonMenu.MenuControllerScript.HighlightFirstMenuItem();
            return;
          }

          ResetPreviouslySelectedGameObject();
          return;
        }

        m_PreviosulySelectedGameObjects.Remove(lastSelectedGameObject);
        ResetPreviouslySelectedGameObject();
        return;
      }

      // Once nothing is left to restore, selection is cleared; at the start menu the first menu
      // item is highlighted instead.
      EventSystem.current.SetSelectedGameObject(null);
      if (RoadManager.IsAtStartMenu)
        ButtonMenu.MenuControllerScript.HighlightFirstMenuItem();
    }

    public static GameObject NextGameObjectToGoBackTo
    {
      get
      {
        if (m_PreviosulySelectedGameObjects.Any())
          return m_PreviosulySelectedGameObjects.ElementAt(m_PreviosulySelectedGameObjects.Count - 1);

        return null;
      }
    }

    public static GameObject CurrentSelectedGameObject
    {
      get { return EventSystem.current.currentSelectedGameObject; }
    }

    /// <summary>
    /// Pairs two buttons. With two buttons both neighbours are the other one, so each direction
    /// leads to it.
    /// </summary>
    public static void SetNavigationOnMenuItems(Button button1, Button button2, ButtonNavigationDirection direction)
    {
      var buttons = new List<Button>(2);
      buttons.Add(button1);
      buttons.Add(button2);
      SetNavigationOnMenuItems(buttons, direction);
    }

    public static void SetNavigationOnMenuItems(List<Button> buttons, ButtonNavigationDirection direction)
    {
      // Neighbours wrap around. With three buttons, index 0 gets lower 2 and higher 1, and index 2
      // gets lower 1 and higher 0. One button links to itself; an empty list changes nothing.
      for (int index = 0; index < buttons.Count; index ++)
      {
        var currentButton = buttons.ElementAt(index);
        //lower
        int lowerIndex = index - 1;
        if (lowerIndex < 0) lowerIndex = buttons.Count - 1;
        var lowerButton = buttons.ElementAt(lowerIndex);

        //set higher index
        int highIndex = index + 1;
        if (highIndex > (buttons.Count - 1)) highIndex = 0;
        var highButton = buttons.ElementAt(highIndex);

        var newNavigation = currentButton.navigation;
        newNavigation.mode = Navigation.Mode.Explicit;
        if (direction == ButtonNavigationDirection.Horizontal)
        {
          newNavigation.selectOnLeft = lowerButton;
          newNavigation.selectOnRight = highButton;
        }
        else
        {
          // Vertically, down goes to the previous index and up to the next.
          newNavigation.selectOnDown = lowerButton;
          newNavigation.selectOnUp = highButton;
        }
        currentButton.navigation = newNavigation;
      }
    }

    public static void ClearPreviosulyHighlighedItems()
    {
      m_PreviosulySelectedGameObjects = new List<GameObject>();
    }
    #endregion
  }
}
