/*
 * Holds the challenge panel elements and the final XP; when hiding, it raises the player's XP to
 * that value if the counting has not reached it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.Dialogs {
	public class LevelCompleteDialogScript : DialogScript {
		public GameObject ChallengeQuote;
		public Text ChallengeTitle;
		public Image ChallengeImage;
		public Text ChallengeDescription;

		private float m_XpAmount;

		public void SetXpAtEndOfLevel(float xpAmount) {
			m_XpAmount = xpAmount;
		}

		public override void DialogHiding() {
			if (m_XpAmount > Player.Current.PlayerXP) {
				Player.Current.PlayerXP = m_XpAmount;
			}
			base.DialogHiding();
		}
	}
}
