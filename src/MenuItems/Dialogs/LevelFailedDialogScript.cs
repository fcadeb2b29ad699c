/*
 * Challenge panel elements that LevelFailedDialog fills or hides once the prefab loads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.Dialogs {
	public class LevelFailedDialogScript : DialogScript {
		public GameObject ChallengeQuote;
		public Text ChallengeTitle;
		public Image ChallengeImage;
		public Text ChallengeDescription;
	}
}
