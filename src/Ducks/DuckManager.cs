/*
 * Holds the scene's ten ducks and a floating quote canvas. AddDucks builds the ducks and finds the
 * canvas, and must run before Update, which iterates the list. Each Update ray-casts from the
 * mobile camera; on a hit every duck checks whether it was struck, then the canvas moves above the
 * first selected duck and shows its quote.
 */
using Assets.Camera;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Ducks
{
    public class DuckManager
    {
        List<Duck> m_Ducks;

        GameObject m_DuckCanvas;
        Text m_CanvasText;

        static DuckManager m_Current;

        /// <summary>
        /// Created lazily on first access; later calls return the same instance.
        /// </summary>
        public static DuckManager Current
        {
            get
            {
                if (m_Current == null)
                    m_Current = new DuckManager();
                return m_Current;
            }
        }

        /// <summary>
        /// Calling again replaces the list, so the found state held by the old Duck objects is
        /// dropped.
        /// </summary>
        public void AddDucks()
        {
            m_Ducks = new List<Duck>();
            m_Ducks.Add(new Duck("Pip", "What Do You Call A Cat That Swallows A Duck? ...A duck-filled-fatty-pus"));
            m_Ducks.Add(new Duck("Bram", "What Did The Duck Say When He Dropped The Dishes? ...I hope I didn't quack any"));
            m_Ducks.Add(new Duck("Tess", "What Do You Call A Duck That Steals?...A robber ducky"));
            m_Ducks.Add(new Duck("Nell", "What Do Ducks Get After They Eat?...The bill"));
            m_Ducks.Add(new Duck("Ivy", "What Do You Call Two Ducks And A Cow? ...Quackers and milk."));
            m_Ducks.Add(new Duck("Otto", "What Do You Call A Clever Duck? ...A wise quacker"));
            m_Ducks.Add(new Duck("Ravi", "What do you get if you cross fireworks with a duck? ...A firequacker"));
            m_Ducks.Add(new Duck("Lumi", "At what time do ducks wake up? ...The quack of dawn"));
            m_Ducks.Add(new Duck("Wren", "Why do ducks fly south for the winter? ...Because it’s too far to waddle"));
            m_Ducks.Add(new Duck("Dex", "What is it called when it’s raining ducks and geese? ...Fowl weather"));

            m_DuckCanvas = GameObject.Find("DuckCanvas");
            // Stays null when the canvas is absent; Update checks the canvas before touching the
            // text.
            m_CanvasText = m_DuckCanvas != null ? m_DuckCanvas.GetComponentInChildren<Text>() : null;
        }

        public void Update()
        {
            // With no hit, the selection flags are left as they were.
            if (MobileCamera.Current.GetRayCastObject(out GameObject selectedGameObject))
                foreach (var duck in m_Ducks)
                    duck.Update(selectedGameObject);

            if (m_DuckCanvas != null)
            {
                if (m_Ducks.Any(d => d.IsSelected))
                {
                    var duck = m_Ducks.First(d => d.IsSelected);
                    // Example: a hit on the Pip model puts the canvas 1 unit above it showing
                    // Pip's quote; if no duck is selected, the canvas stays where it was.
                    m_DuckCanvas.transform.position = duck.Position + new Vector3 (0, 1, 0);
                    m_CanvasText.text = duck.Quote;
                }
            }
        }
    }
}
