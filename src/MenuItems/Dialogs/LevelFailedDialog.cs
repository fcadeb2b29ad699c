/*
 * Shows the failed-mission offer with Extend and Retry and a countdown bar; when the bar empties,
 * the dialog rejects itself as if Retry were pressed.
 */
using System;
using Assets.RoadSegments;
using Assets.Utilities;

namespace Assets.MenuItems.Dialogs {
	internal class LevelFailedDialog : Dialog {
		
		private float m_SliderStartAmount;
		private float m_SlideCurrentAmount;

		public void Initialize(Action<DialogResult> actionToExecute) {
			Initialize("Mission Failed!", "Extend time for another 30 seconds?", "Extend", "Retry", "LevelFailedDialogPrefab", actionToExecute, true, false);
			m_SliderStartAmount = 25;
			m_SlideCurrentAmount = m_SliderStartAmount;
		}

		public override void PrefabLoaded() {
			var script = DialogScript as LevelFailedDialogScript;
			if (script != null) {
				if (RoadManager.ChallengeManager.HasActiveChallenge) {
					script.ChallengeTitle.text = string.Format("{0} Challenge Incompelted", RoadManager.ChallengeManager.CurrentChallengeDifficulty);
					script.ChallengeImage.sprite = ObjectPool.GetSprite(RoadManager.ChallengeManager.CurrentChallengeImage);
					script.ChallengeDescription.text = string.Format("You will lose out on {0}", RoadManager.ChallengeManager.CurrentChallengeDescription);
				} else {
					script.ChallengeQuote.SetActive(false);
				}
			}
		}

		/// <summary>
		/// After the show transition, 0.1 is taken per frame from 25, so the bar falls from 1 to 0
		/// over about 250 frames. Once rejected, the dialog leaves DialogController's list and
		/// stops receiving Update.
		/// </summary>
		public override void Update() {
			base.Update();
		    if (DialogScript.HasDialogTransitionedOn ) {
		        m_SlideCurrentAmount -= 0.1f;
		        float amount = (m_SlideCurrentAmount/m_SliderStartAmount);
		        DialogScript.SetSliderAmount(amount);
		        if (m_SlideCurrentAmount <= 0) {
		            DialogScript.CancelButtonClicked();
		        }
		        // Refreshes the remaining retries every frame.
		        DialogScript.SetPoweUpUsageText(Player.Current.NumberOfRetrysRemaining.ToString());
		    } 
		    

		}
	}
}
