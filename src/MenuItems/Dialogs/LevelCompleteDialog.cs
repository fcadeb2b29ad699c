/*
 * Shows mission results: Initialize records the challenge, awards coins and posts leaderboard
 * scores up front. Once the show transition ends, the score, XP bar and coin total animate over
 * roughly 100 frames. Initialize computes the totals and per-frame steps, and PrefabLoaded sets
 * the slider range and challenge panel. Update advances each counter toward its target, levelling
 * the player up whenever XP reaches the current level's end. The final XP goes to
 * LevelCompleteDialogScript, so hiding early still leaves the player at it.
 */
using System;
using Assets.Leaderboards;
using UnityEngine.UI;
using Assets.Characters;
using Assets.PlatformFeatures;
using Assets.RoadSegments;
using Assets.Utilities;
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	public class LevelCompleteDialog : Dialog {

		private float m_ScoreFromLevel;
		private float m_CurrentScore;
		private int m_ScoreIncrease;
		private float m_PlayerXpAtEnd;
		private float m_NumberOfCoinsToAward;
		private float m_LevelUpRewardCoins;
		private float m_CoinIncrease;
		private float m_CurrentNumberOfCoins;

		public void Initialize(float scoreFromLevel, Action<DialogResult> actionToExecute) {
			RoadManager.ChallengeManager.CompleteChallenge(scoreFromLevel);

			m_CurrentScore = 0;
			m_ScoreFromLevel = scoreFromLevel;
			// Coins are a twentieth of the score times the multiplier; a 1000 score with
			// multiplier 2 gives 100 coins.
			m_NumberOfCoinsToAward = (m_ScoreFromLevel/20f) * CharacterPowerUp.Current.CoinMultipler;
			m_CurrentNumberOfCoins = 0;
			m_LevelUpRewardCoins = 0;

			// A challenge reward goes to coins or, for other reward types, to the score that is
			// counted and added to XP.
			if (RoadManager.ChallengeManager.HasActiveChallenge) {
				if (RoadManager.ChallengeManager.RewardType == Challanges.Implementations.RewardType.Coin) {
					m_NumberOfCoinsToAward += RoadManager.ChallengeManager.CurrentChallange.Reward.AmountToAward;
				} else {
					m_ScoreFromLevel += RoadManager.ChallengeManager.CurrentChallange.Reward.AmountToAward;
				}
			}
			
			// The count moves about 1/100 of the total per frame, so it takes about 100 frames. A
			// score under 50 still moves by 1, so it advances.
			m_ScoreIncrease = Math.Max(1, Convert.ToInt32(m_ScoreFromLevel/100));
			m_PlayerXpAtEnd = Player.Current.PlayerXP + (m_ScoreFromLevel);
			m_CoinIncrease = m_NumberOfCoinsToAward/100;
			// The full coin amount is granted here; the counting in Update only displays it.
			Player.Current.AwardCoins(Convert.ToInt32(m_NumberOfCoinsToAward));
			LeaderboardManager.Current.TryGetLeaderBoard("Missions Completed").AddScore(Player.Current.PlayerGuid, Player.Current.MissionLevel, 0, string.Format("{0}-{1}", Player.Current.PlayerName, PlatformFeatureManager.Current.PlatformName));
			LeaderboardManager.Current.TryGetLeaderBoard("Player Level").AddScore(Player.Current.PlayerGuid, Convert.ToInt32(Player.Current.PlayerLevel), 0, string.Format("{0}-{1}", Player.Current.PlayerName, PlatformFeatureManager.Current.PlatformName));
			// The subject starts at "0" and is overwritten by the counting score; focus is not
			// reset when this dialog closes.
			Initialize(string.Format("Mission {0} Complete", Player.Current.MissionLevel), "0", "Next", "", "LevelCompleteDialogPrefab", actionToExecute, true, false);
		}

		/// <summary>
		/// Sets the bar between the current level's start and end scores; called again after each
		/// level-up so the bar restarts in the new range.
		/// </summary>
		private void SetSliderBoundaries() {
			DialogScript.ProgressSlider.minValue = Player.Current.GetScoreForStartOfCurrentLevel();
			DialogScript.ProgressSlider.maxValue = Player.Current.GetScroreForEndOfCurrnetLevel();
			DialogScript.ProgressSlider.value = Player.Current.PlayerXP;
			DialogScript.SetCurrentLevelText(Player.Current.PlayerLevel.ToString());
			DialogScript.SetNextLevelText((Player.Current.PlayerLevel+1).ToString());  
		}

        public override void PrefabLoaded() {
			SetSliderBoundaries();
			var script = DialogScript as LevelCompleteDialogScript;
			if (script != null) {
				if (RoadManager.ChallengeManager.HasActiveChallenge) {
					script.ChallengeTitle.text = string.Format("{0} Challenge Completed", RoadManager.ChallengeManager.CurrentChallengeDifficulty);
					script.ChallengeImage.sprite = ObjectPool.GetSprite(RoadManager.ChallengeManager.CurrentChallengeImage);
					script.ChallengeDescription.text = string.Format("You have been awarded {0}", RoadManager.ChallengeManager.CurrentChallengeDescription);
				} else {
					script.ChallengeQuote.SetActive(false);
				}
				script.SetXpAtEndOfLevel(m_PlayerXpAtEnd);
			}
		}
		
		public override void Update() {
            base.Update();
			if (DialogScript.HasDialogTransitionedOn ) {
				// Score and XP both move by m_ScoreIncrease per frame, clamped at their targets.
				if (m_CurrentScore < m_ScoreFromLevel) {
					m_CurrentScore += m_ScoreIncrease;
				}
				if (m_CurrentScore > m_ScoreFromLevel) {
					m_CurrentScore = m_ScoreFromLevel;
				}
				DialogScript.SetSubjectText(m_CurrentScore.ToString());
				
				if (Player.Current.PlayerXP < m_PlayerXpAtEnd) {
					Player.Current.PlayerXP += m_ScoreIncrease;

					// Level-up is checked before the clamp below; each crossing grants 100 coins
					// and refreshes the bar's range.
					if (Player.Current.PlayerXP >= Player.Current.GetScroreForEndOfCurrnetLevel()) {
						MusicAndSound.MusicManager.PlayLevelUpSound();
						Player.Current.IncreasePlayerLevel();
						m_LevelUpRewardCoins += 100;
						LeaderboardManager.Current.TryGetLeaderBoard("Player Level").AddScore(Player.Current.PlayerGuid, Convert.ToInt32(Player.Current.PlayerLevel), 0, string.Format("{0}-{1}", Player.Current.PlayerName, PlatformFeatureManager.Current.PlatformName));
						Player.Current.AwardCoins(100);
						DialogScript.SetLevelUpRewardText("+100");
						SetSliderBoundaries();
					}
					if (Player.Current.PlayerXP > m_PlayerXpAtEnd) {
						Player.Current.PlayerXP = m_PlayerXpAtEnd;
					}
				}

				DialogScript.ProgressSlider.value = Player.Current.PlayerXP; 
				
				if (m_CurrentNumberOfCoins < m_NumberOfCoinsToAward) {
					m_CurrentNumberOfCoins += m_CoinIncrease;
					if (m_CurrentNumberOfCoins > m_NumberOfCoinsToAward) {
						m_CurrentNumberOfCoins = m_NumberOfCoinsToAward;
					}

					// The reward label shows counted coins plus 100 per level-up so far.
					float reward = m_LevelUpRewardCoins + m_CurrentNumberOfCoins;
					DialogScript.SetRewardText(Convert.ToInt32((reward)).ToString());
				}
			} 
		}

	}
}
