/*
 * Draws a smoothed frames-per-second label in the top-left corner, enabled only if
 * RoadManager.ShowFPSCounter is true at start.
 */
using Assets.RoadSegments;
using UnityEngine;

namespace Assets.Camera
{
    public class FPSscript : MonoBehaviour
    {
        float m_DeltaTime = 0.0f;

        void Start()
        {
           this.enabled =  RoadManager.ShowFPSCounter;
        }

        void Update()
        {
           // Moving average that shifts 10% toward each new frame time; e.g. an average of 0.02
           // and a frame of 0.03 give 0.021.
           m_DeltaTime += (Time.deltaTime - m_DeltaTime) * 0.1f;
        }

        void OnGUI()
        {
            int w = Screen.width,
                h = Screen.height;
            GUIStyle style = new GUIStyle();
            // The label strip is 2% of the screen height tall.
            var rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = 20;
            style.normal.textColor = Color.white;
            float fps = 1.0f / m_DeltaTime;
            var text = string.Format(" ({0} fps)", System.Math.Round(fps, 0));
            GUI.Label(rect, text, style);
        }
    }
}
