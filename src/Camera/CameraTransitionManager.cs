/*
 * Plays a list of CameraTransition objects one after another on the main camera, advanced by a
 * UnityTimer tick every 0.03 s. Initilize must run first: it creates the list and timer, then
 * queues the built-in transitions, and the first one added becomes current and is activated.
 * Update must be called regularly to pump the timer. Each tick advances the current transition
 * using the time since it started, and on completion picks the next incomplete one. When every
 * transition is complete, auto-reset ones are cleared and the sequence starts over.
 * SetCameraPosition discards the queue and places the camera directly, leaving the tick handler
 * with nothing to play. All state is static.
 */
using System;
using Assets.RoadSegments;
using Assets.Utilities;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Camera
{
    public static class CameraTransitionManager
    {
        /// <summary>
        /// Only the y value is used, as the fixed camera height in SetMainCameraToDefaultSettings.
        /// </summary>
        static readonly Vector3 CameraStartPosition = new Vector3(16.4f, 2f, 10.6f);
        static readonly Quaternion CameraStartRotation = new Quaternion(0.6f, 0f, 0f, 0.8f);
         /// <summary>
         /// Created in Initilize; Update, AddTransition and the tick handler all use it, so
         /// Initilize must have run.
         /// </summary>
         private static UnityTimer m_Timer;
        private static List<CameraTransition> m_CameraTransitions;
        /// <summary>
        /// Transition being advanced by the tick handler; null means nothing plays.
        /// </summary>
        private static CameraTransition m_CurrentTransition;
        
        /// <summary>
        /// Time.time at which the current transition was activated; the tick handler subtracts it
        /// to get that transition's elapsed time.
        /// </summary>
        private  static float m_StartTimeForTransition;

        /// <summary>
        /// False before Initilize or after SetCameraPosition; otherwise true while any transition
        /// has IsActive set.
        /// </summary>
        public static bool HasActiveTransitions
        {
            get
            {
                if (m_CameraTransitions != null)
                    return m_CameraTransitions.Any(c => c.IsActive);
                return false;
            }
        }

        /// <summary>
        /// List and timer must exist before AddDefaultTransirtion, because AddTransition appends to
        /// the list and checks the timer.
        /// </summary>
        public static void Initilize()
        {
            m_CameraTransitions = new List<CameraTransition>();
            m_CurrentTransition = null;
            m_Timer = null;
            m_Timer = ScriptableObject.CreateInstance<UnityTimer>();
            // 0.03 s is close to the 30 steps per second that CameraTransition assumes when it
            // splits a position change.
            m_Timer.SetInterval(0.03f);
            m_Timer.Elapsed += m_Timer_Elapsed;
            m_Timer.AutoReset = true;
            m_Timer.Begin();
            AddDefaultTransirtion();
        }

        /// <summary>
        /// Every built-in transition uses the same start and end rotation, so only the position
        /// moves. Each lasts 10 s and auto-resets, so the sequence loops. MobileCamera.Current must
        /// already be set.
        /// </summary>
        private static void AddDefaultTransirtion()
        {
            // These initial values are overwritten before first use.
            Vector3 startPosition = Vector3.zero;
            Vector3 endPosition = Vector3.zero;
            Quaternion rotation = Quaternion.Euler(new Vector3(50,-90,0));

            startPosition = new Vector3(57.99404f, 2f , 4.39096f);
            endPosition = new Vector3(57.99404f,2f, 11.5f);
            rotation = Quaternion.Euler(new Vector3(31.895f, -45.922f, 0));
            // Being first into the empty list, this one becomes current and is activated
            // immediately.
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));
          
            startPosition = new Vector3(12.817f, 1.164f , -1.705f);
            endPosition = new Vector3(12.817f, 1.164f , -11f);
            rotation = Quaternion.Euler(new Vector3(23.836f, 156.492f, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(14,2.5f , 5.5f);
            endPosition = new Vector3(14,2.5f , 16);
            rotation = new Quaternion(-0.4f, 0, 0, -0.9f);
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(31.38f, 0.44f, -23.059f);
            endPosition = new Vector3(17.38f, 0.44f, -23.059f);
            rotation = Quaternion.Euler(new Vector3(-3.907f, -91.221f, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(26.96565f, 0.89996f , 4.2f);
            endPosition = new Vector3(26.96565f, 0.89996f , 10.2f);
            rotation = new Quaternion(-0.4f, 0, 0, -1.3f);
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(35.28716f, 0.23f , 28.25225f);
            endPosition = new Vector3(35.28716f, 0.4f, 10);
            rotation = Quaternion.Euler(new Vector3(-5.011f, 162.878f, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(54.76265f, 0.4522f , 4);
            endPosition = new Vector3(54.76265f, 0.4522f , 9);
            rotation = Quaternion.Euler(new Vector3(2.222f, -4.991f, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(24.1f , 4, 13);
            endPosition = new Vector3(19.1f , 4, 13);
            rotation = Quaternion.Euler(new Vector3(90, -90, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3( 33.01f, 0.42f, -15.95f);
            endPosition = new Vector3(28.01f, 0.42f, -15.95f);
            rotation = Quaternion.Euler(new Vector3(1.319f, -89.952f, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));


            startPosition = new Vector3(24.5f , 3.5f, 20);
            endPosition = new Vector3(24.5f, 3.5f, 14);
            rotation = Quaternion.Euler(new Vector3(50, -90, 0));
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));

            startPosition = new Vector3(13.9f , 1.5f , 18.3f);
            endPosition = new Vector3(19.7f , 1.5f , 18.3f);
             rotation = new Quaternion(0.4f, 0f, 0f, 0.9f);
            AddTransition(new CameraTransition(MobileCamera.Current.MainCamera, startPosition, endPosition, rotation, rotation, 10,true));
        }

        public static void SetMainCameraToDefaultSettings()
        {
            // Puts the camera at the character's x, at height 2, half a unit behind on z; e.g. a
            // character at (10, 0, 5) gives (10, 2, 4.5). The transition queue is also dropped.
            SetCameraPosition(new Vector3(RoadManager.Character.Position.x,CameraStartPosition.y,RoadManager.Character.Position.z- 0.5f),CameraStartRotation);
        }

        public static void SetCameraPosition(Vector3 position,Quaternion rotation)
        {
            // A fresh list and a null current transition leave the tick handler with nothing to
            // move, so the camera stays where it is placed here.
            m_CameraTransitions = new List<CameraTransition>();
            m_CurrentTransition = null;
            MobileCamera.Current.MainCamera.transform.position = position;
            MobileCamera.Current.MainCamera.transform.rotation = rotation;
        }
        /// <summary>
        /// Same as the rotation overload, but aims the camera at a world point with LookAt.
        /// </summary>
        public static void SetCameraPosition(Vector3 position, Vector3 cameraLookAt)
        {
            m_CameraTransitions = new List<CameraTransition>();
            m_CurrentTransition = null;
            MobileCamera.Current.MainCamera.transform.position = position;
            MobileCamera.Current.MainCamera.transform.LookAt(cameraLookAt);
        }


        /// <summary>
        /// Pumps m_Timer; transitions advance only while something calls this.
        /// </summary>
        public static void Update()
        {
            m_Timer.Update();
        }

       

        /// <summary>
        /// Runs on each timer tick and does nothing while no transition is current.
        /// </summary>
        static void m_Timer_Elapsed(object source, EventArgs e)
        {
            if (m_CurrentTransition != null)
            {

                float timeRun = Time.time - m_StartTimeForTransition;
                m_CurrentTransition.Update(timeRun);
                if (m_CurrentTransition.IsComplete)
                {
                    //Reset
                    if (m_CameraTransitions.All(c=>c.IsComplete))
                    {
                        for (int i = 0; i < m_CameraTransitions.Count; i++)
                        {
                            m_CameraTransitions[i].Reset();
                        }
                    }
                    // Picks the first incomplete transition in list order, so after a reset
                    // playback restarts at the first one added.
                    m_CurrentTransition = m_CameraTransitions.FirstOrDefault(c => !c.IsComplete);
                    if (m_CurrentTransition == null)
                    {
                        // Nothing left to play; AddTransition calls Begin again if the timer
                        // reports it is not running.
                        m_Timer.Pause();
                    }
                    else
                    {
                        m_CurrentTransition.IsActive = true;
                        // Restarts the clock so the new transition's timeRun begins near zero.
                        m_StartTimeForTransition = Time.time;
                    }
                }
            }

        }

        

        /// <summary>
        /// Appends to the end of the list. The transition becomes current only when nothing is
        /// playing; otherwise it waits its turn. Initilize must have run.
        /// </summary>
        public static void AddTransition(CameraTransition transition)
        {
            m_CameraTransitions.Add(transition);
            if (m_CurrentTransition == null)
            {
                m_CurrentTransition = transition;
                if (m_CurrentTransition != null)
                {
                    m_CurrentTransition.IsActive = true;
                    m_StartTimeForTransition = Time.time;
                    // Restarts the timer if the tick handler paused it after running out of
                    // transitions.
                    if (!m_Timer.IsRunnning)
                    {
                        m_Timer.Begin();
                    }
                    
                }
            }
        }
    }
}
