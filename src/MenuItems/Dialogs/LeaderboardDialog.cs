/*
 * Leaderboard dialog with an X close button, no cancel, and caller-chosen stacking over open
 * dialogs.
 */
using System;
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	public class LeaderboardDialog : Dialog {
		public void Initialize(Action<DialogResult> actionToExecute, bool shouldCloseOpenDialogs) {
			Initialize("", "", "X", "", "LeaderboardPrefab", actionToExecute, shouldCloseOpenDialogs);
		}
	}
}
