/*
 * Behaviour on a message prefab that fills its title and body text, plays the show and hide
 * animations through the animator's IsShowing flag, and tracks IsActive and IsComplete for the
 * manager. Showing starts a 1-second UnityTimer, ticked from this Update, after which
 * HasTransitionedOn becomes true. HideMessage works only after that, unless the message requires
 * an action. A successful hide marks the message complete and runs the hide callback.
 */
using System;
using Assets.MenuItems.NewUI;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;
using EventArgs = System.EventArgs;

namespace Assets.Instructions
{
   public class InformationMessageScript : MonoBehaviour
   {
#pragma warning disable 0649
      public Button NextButton;
      public Text TitleText;
      public Text SubjectText;
      /// <summary>
      /// Reset to false when shown and set by the timer, so the manager allows user interaction
      /// only after the show delay.
      /// </summary>
      public bool HasTransitionedOn;
      public Animator InformationMessageAnimator;
#pragma warning restore 0649

      protected bool m_IsActive;
      protected bool m_IsComplete;

      protected bool m_ActionRequiredToCancel;

      protected Action m_ActionWhenHidden;
      protected UnityTimer m_Timer;

      public void SetProperties(string title, string subject, bool actionRequiredToCancel, Action actionWhenHidden)
      {
         if (TitleText != null)
         {
            TitleText.text = title;
         }

         if (SubjectText != null)
         {
            SubjectText.text = subject;
         }
         m_ActionRequiredToCancel = actionRequiredToCancel;
         m_ActionWhenHidden = actionWhenHidden;

         // Action-required messages get no Next button; the user cannot dismiss them.
         if (NextButton != null && m_ActionRequiredToCancel)
         {
            NextButton.gameObject.SetActive(false);
         }
      }

      void m_Timer_Elapsed(object sender, EventArgs e)
      {
         HasTransitionedOn = true;
      }

      private void SetUpTimer()
      {
         HasTransitionedOn = false;

         // A new timer is created each time the message is shown.
         m_Timer = ScriptableObject.CreateInstance<UnityTimer>();
         m_Timer.SetInterval(1f);
         m_Timer.Elapsed += new UnityTimer.TimerCompleteEvenethandler(m_Timer_Elapsed);
      }

      public void ShowMessage()
      {
         // Without an animator nothing happens: no timer starts and IsActive stays false.
         if (InformationMessageAnimator != null)
         {
            SetUpTimer();

            // Focus goes to Next only when the button is visible.
            if(NextButton.IsActive())
            {
               UiFocusHelper.SetSelectedGameObject(NextButton.gameObject);
            }

            MusicManager.PlayMenuSwoop();

            m_IsActive = true;
            InformationMessageAnimator.SetBool("IsShowing", true);
            m_Timer.Begin();
         }
      }
      
      private void Update()
      {
         if (m_Timer != null)
         {
            // The timer is a ScriptableObject with no frame loop of its own, so it advances only
            // through this call.
            m_Timer.Update();
         }
      }

      public void ForceButtonHighlight()
      {
         // Selects the button only when something else has focus, and never while the game is
         // paused.
         if (NextButton.IsActive() && UiFocusHelper.CurrentSelectedGameObject != NextButton.gameObject && !RoadManager.IsGamePaused)
         {
            UiFocusHelper.SetSelectedGameObject(NextButton.gameObject);
         }
      }

      public bool IsActive
      {
         get
         {
            return m_IsActive;
         }
      }

      public bool IsComplete
      {
         get 
         {
            return m_IsComplete;
         }
      }

      public void HideMessage()
      {
         if (InformationMessageAnimator != null)
         {
            // For example, a normal message shown 0.5 seconds ago ignores this call entirely;
            // after 1 second the same call hides it.
            if (HasTransitionedOn || m_ActionRequiredToCancel)
            {
               // Only normal messages took focus when shown, so only they hand it back.
               if (!m_ActionRequiredToCancel)
               {
                  UiFocusHelper.ResetPreviouslySelectedGameObject();
               }

               MusicManager.PlayMenuSwoop();
               InformationMessageAnimator.SetBool("IsShowing", false);

               m_IsActive = false;
               // Complete is what lets the manager's Update remove this message and move on.
               m_IsComplete = true;

               if (m_ActionWhenHidden != null)
               {
                  m_ActionWhenHidden();
               }
            }
         }
      }

      public void CloseDialog()
      {
         if (this.gameObject != null)
         {
            // Unity's Destroy removes the object at the end of the current frame, not immediately.
            Destroy(this.gameObject);
         }
      }
   }
}
