using Assets.Achievements.Classes;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Ducks
{
    /// <summary>
    /// A hidden duck found by scene object name; its quote is shown when tapped.
    /// </summary>
    public class Duck
    {
        private GameObject m_Model;
        private bool m_HasBeenFound;

        public bool IsSelected { get; private set; }

        public string Name;
        public string Quote;

        public Duck(string name, string quote)
        {
            // Expects a scene object named the duck's name plus "Duck", e.g. "PipDuck"; if none
            // exists the model stays null.
            m_Model = GameObject.Find($"{name}Duck");
            Name = name;
            Quote = quote;
        }

        public void Update(GameObject selectedGameObject)
        {
            // Only the first selection of this duck counts, so the player's duck total rises once
            // per duck found, not per tap or frame. A duck whose model is gone (another scene)
            // matches nothing.
            if (m_Model != null && selectedGameObject == m_Model)
            {
                IsSelected = true;
                if (!m_HasBeenFound)
                {
                    m_HasBeenFound = true;
                    Player.Current.NumberOfDucksSelected++;
                    var achievementProperties = new Dictionary<string, object>()
                    {
                        { "NumberOfDucksSelected", Player.Current.NumberOfDucksSelected}
                    };
                    AchievementManager.Current.RaiseAchievementEvent("Duck", achievementProperties);
                }
            }
            else
            {
                IsSelected = false;
            }
        }

        public Vector3 Position => m_Model.transform.position;
    }
}
