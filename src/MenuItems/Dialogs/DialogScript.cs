/*
 * Controls a dialog prefab's UI: it fills optional text, slider and image elements, plays the show
 * and hide animations, and turns OK or cancel clicks into a DialogResult for the callback.
 * ShowDialog focuses a default button and starts the animator. It also starts a timer whose elapse
 * sets HasDialogTransitionedOn, which subclass dialogs wait for before animating. A click invokes
 * the callback once, hides the dialog and moves it to DialogController's hiding list; CloseDialog
 * later destroys the object. Subclasses add fields and override DialogHiding.
 */
using System;
using Assets.MenuItems.NewUI;
using UnityEngine;
using UnityEngine.UI;
using Assets.MusicAndSound;
using Assets.Utilities;

namespace Assets.MenuItems.Dialogs {
	public class DialogScript : MonoBehaviour {

		public Text TitleText;
		public Text SubjectText;
		public GameObject OkButton;	
		public GameObject CancelButton;
		public Text OkButtonText;
		public Text CancelButtonText;
		public Text PowerUpUsageText;
		public Text CurrentLevelText;
		public Text NextLevelText;
		public Text RewardText;
		public Text LevelUpRewardText;
		public Image PurchasedItemImage;
		public Action<DialogResult> ActionWhenClosed {
			get; 
			set;
		}

		public DialogResult DialogResult;
		public Animator DialogAnimator;
		public Slider ProgressSlider;

		/// <summary>
		/// Set by the first OK or cancel; ButtonClicked ignores every later call.
		/// </summary>
		private bool m_HasButtonBeenClicked;

		private UnityTimer m_Timer;
		public bool HasDialogTransitionedOn;

		private bool m_IsHiding;

	    public bool ResetFocusOnClose;


		void Start() {
			m_HasButtonBeenClicked = false;
		}

		private void m_Timer_Elapsed(object sender, EventArgs e) {
			HasDialogTransitionedOn = true;
		}

		/// <summary>
		/// A new timer is made each time the dialog is shown, with HasDialogTransitionedOn cleared
		/// until it elapses.
		/// </summary>
		private void SetUpTimer() {
			HasDialogTransitionedOn = false;
			m_Timer = ScriptableObject.CreateInstance<UnityTimer>();
			m_Timer.SetInterval(1);
			m_Timer.Elapsed += m_Timer_Elapsed;
		}

		/// <summary>
		/// Advances the timer from this component's frame loop; before the first ShowDialog the
		/// timer is null and nothing runs.
		/// </summary>
		private void Update() {
			if (m_Timer != null) {
				m_Timer.Update();
			}
		}

		public void SetTitleText(string text) {
			if (TitleText != null) {
				TitleText.text = text;
			}
		}

		public void SetSubjectText(string text) {
			if (SubjectText != null) {
				SubjectText.text = text;
			}
		}

		/// <summary>
		/// The label is set first; the button is deactivated only when the text is null or empty.
		/// </summary>
		public void SetOkButtonText(string text) {
			if (OkButtonText != null) {
				OkButtonText.text = text;
			}

		    if (!string.IsNullOrEmpty(text)) return;
		    if (text == ".") return;
		    if (OkButton != null) {
		        OkButton.SetActive(false);
		    }
		}

		public void SetCancelText(string text) {
			if (CancelButtonText != null) {
				CancelButtonText.text = text;
			}

			if (!string.IsNullOrEmpty(text)) return;
			if (text == ".") return;
			if (CancelButton != null) {
				CancelButton.SetActive(false);
			}
		}
		
		public void SetPoweUpUsageText(string text) {
			if (PowerUpUsageText != null)
			{
				PowerUpUsageText.text = text;
			}
		}
		
		public void SetSliderAmount(float amount) {
			if (ProgressSlider != null) {
				ProgressSlider.value = amount;
			}
		}

		public void SetCurrentLevelText(string text) {
			if (CurrentLevelText != null) {
				CurrentLevelText.text = text;
			}
		}

		public void SetNextLevelText(string text) {
			if (NextLevelText != null) {
				NextLevelText.text = text;
			}
		}

		public void SetLevelUpRewardText(string text) {
			if (LevelUpRewardText != null) {
				LevelUpRewardText.text = text;
			}
		}

		public void SetRewardText(string text) {
			if (RewardText != null) {
				RewardText.text = text;
			}
		}

		public void SetPurchaseItemImage(Sprite sprite) {
			if (PurchasedItemImage != null) {
				PurchasedItemImage.sprite = sprite;
			}
		}
		
		public void OkButtonClicked() {
			DialogResult = DialogResult.Accepted;
			ButtonClicked();
		}

	    public void LeaderbooardButtonClicked() {
	        MusicManager.PlayButtonClickedSound();
	        Dialog.ShowLearboardDialog(result => { }, false);
	    }

	    /// <summary>
	    /// Uses the subject label's current text as the score, which on the level complete dialog
	    /// is the counted score.
	    /// </summary>
	    public void TwitterButtonClicked() {
	        if (SubjectText != null)
	        {
	            MusicManager.PlayButtonClickedSound();
	            var message = string.Format("I just scored {0} points in Hitchhiker", SubjectText.text);
                PlatformFeatures.PlatformFeatureManager.Current.SendMesageToTwitter(message);
	        }
	    }

	    public void FacebookButtonClicked() {
	        if (SubjectText != null) {
	            MusicManager.PlayButtonClickedSound();
	            var message = string.Format("I just scored {0} points in Hitchhiker", SubjectText.text);
	            PlatformFeatures.PlatformFeatureManager.Current.SendMessageToFacebook(message);
	        }
	    }

		public void CancelButtonClicked() {
			DialogResult = DialogResult.Rejected;
			ButtonClicked();
		}

		private void FocusDefaultButton() {
			GameObject defaultButton = GetDefaultFocusObject();
			UiFocusHelper.SetSelectedGameObject(defaultButton);
		}

		/// <summary>
		/// Prefers the OK button, then cancel; with neither assigned, null is passed to the focus
		/// helper.
		/// </summary>
		private GameObject GetDefaultFocusObject() {
			if (OkButton != null) {
				return OkButton;
			} else if (CancelButton != null) {
				return CancelButton;
			} else {
				return null;
			}
		}

		public void ShowDialog() {
			FocusDefaultButton();
			MusicManager.PlayMenuSwoop();
			SetUpTimer();
			m_Timer.Begin();
			DialogAnimator.SetBool("IsShowing", true);
			m_IsHiding = false;
		}
		
		/// <summary>
		/// Pauses rather than destroys the timer; the DialogHiding hook runs before focus is
		/// optionally restored.
		/// </summary>
		public void HideDialog() {
			m_IsHiding = true;
			DialogAnimator.SetBool("IsShowing", false);
			MusicManager.PlayMenuSwoop();
			m_Timer.Pause();
			DialogHiding();
		    if (ResetFocusOnClose) {
		        UiFocusHelper.ResetPreviouslySelectedGameObject();
		    }
		}

		public virtual void DialogHiding() {
		}

		/// <summary>
		/// Removes the owning Dialog from the controller's open list by matching this game object,
		/// then destroys the timer and the object.
		/// </summary>
		public void CloseDialog() {
			DialogController.DestroyCurrentDialog(gameObject);
			// The timer made by ShowDialog goes with the dialog.
			Destroy(m_Timer);
			Destroy(gameObject);
		}

		/// <summary>
		/// Order matters: the callback sees DialogResult first, then the dialog hides and leaves
		/// the open list, so CurrentDialog moves to the dialog below.
		/// </summary>
		private void ButtonClicked() {
		    if (!m_HasButtonBeenClicked) {
		        m_HasButtonBeenClicked = true;
		        MusicManager.PlayButtonClickedSound();
		        ActionWhenClosed(DialogResult);
		        HideDialog();
		        DialogController.RemoveDialog(this);
		    }
		}
	}
}
