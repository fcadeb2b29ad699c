/*
 * Describes one modal dialog as a ScriptableObject and offers static factories that create,
 * initialize and queue each dialog kind. A factory creates the instance and calls an Initialize
 * overload that stores the texts, callback and prefab key. It then hands the dialog to
 * DialogController.AddNewDialogToShow. Reading DialogGameObject there takes the prefab from the
 * object pool on first use, copies the texts and callback into its DialogScript, and then calls
 * PrefabLoaded. Subclasses can therefore use DialogScript inside that hook, and they override
 * Update for per-frame work.
 */
using System;
using Assets.MenuItems.Dialogs;
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	public class Dialog : ScriptableObject {

		/// <summary>
		/// Stays null until DialogGameObject is first read; HideDialog and DestroyDialog do nothing
		/// while it is null.
		/// </summary>
		protected GameObject DialogPrefab;
		protected string TitleText;
		protected string SubjectText;
		protected string OkText;
		protected string NoText;
		protected Action<DialogResult> ActionToExecute;
		/// <summary>
		/// Key passed to Utilities.ObjectPool.GetObject when the prefab is loaded.
		/// </summary>
		protected string PrefabName;
		
		public bool CanUserCancel;
		private string m_TitleText;
		private string m_SubjectText;
		private string m_OkText;
		private string m_NoText;

		public bool ShouldCloseCurrentDialog;
		private bool m_ShouldResetFocusOnClose;

		/// <summary>
		/// Stores the values only; no prefab is loaded here, so the texts reach the screen when
		/// DialogGameObject is first read. An empty or null okText or noText later deactivates that
		/// button in DialogScript.
		/// </summary>
		public void Initialize(string titleText, string subjectText, string okText, string noText, string prefabName, Action<DialogResult> actionToExecute, bool shouldCloseCurrentDialog = true, bool resetFocusOnClose = true) {
			m_TitleText = titleText;
			m_SubjectText = subjectText;
			m_OkText = okText;
			m_NoText = noText;
			m_ShouldResetFocusOnClose = resetFocusOnClose;
			ShouldCloseCurrentDialog = shouldCloseCurrentDialog;
			SetText();
			ActionToExecute = actionToExecute;
			PrefabName = prefabName;
			CanUserCancel = string.IsNullOrEmpty(noText);
		}

		/// <summary>
		/// Hides the visible dialog and records it in the controller's hiding list, from which
		/// DestroyAllDialogs later destroys it.
		/// </summary>
		public void HideDialog() {
			if (DialogPrefab != null) {
				DialogScript.HideDialog();
				DialogController.AddDialogToHidingList(this);
			}
		}

		public void DestroyDialog() {
			if (DialogPrefab != null) {
				DialogScript.CloseDialog();
			}
		}

		/// <summary>
		/// DialogScript must be assigned before PrefabLoaded runs, because subclass hooks cast and
		/// use it.
		/// </summary>
		private void LoadPrefab() {
			DialogPrefab = Utilities.ObjectPool.GetObject(PrefabName);
			DialogScript = DialogPrefab.GetComponent<DialogScript>();
			DialogScript.SetTitleText(TitleText);
			DialogScript.SetSubjectText(SubjectText);
			DialogScript.SetOkButtonText(OkText);
			DialogScript.SetCancelText(NoText);
			DialogScript.ActionWhenClosed = ActionToExecute;
		    DialogScript.ResetFocusOnClose = m_ShouldResetFocusOnClose;
			PrefabLoaded();
		}

		private void SetText() {
			TitleText = m_TitleText;
			SubjectText = m_SubjectText;
			OkText = m_OkText;
			NoText = m_NoText;
		}

		/// <summary>
		/// Called once per frame by DialogGameObjectScript for each dialog in
		/// DialogController.Dialogs.
		/// </summary>
		public virtual void Update() { }

		public virtual void PrefabLoaded() { }

		public DialogScript DialogScript;
		/// <summary>
		/// Loads the prefab lazily, so the first read, normally from AddNewDialogToShow, performs
		/// the pooled fetch and the text setup.
		/// </summary>
		public GameObject DialogGameObject {
			get {
				if (DialogPrefab == null) {
					LoadPrefab();
				}
				return DialogPrefab;
			}
		}

		//Convenient Dialog Static Contruction Methods Below

		public static Dialog Show(string titleText, string subjectText) {
			// A no-op callback rather than null, because DialogScript.ButtonClicked invokes the
			// callback without checking it. The empty no text hides the cancel button.
			Action<DialogResult> doNothing = result => { };
			return Show(titleText, subjectText, "Ok", string.Empty, doNothing);
		}

		/// <summary>
		/// The two trailing flags are declared in the opposite order to Initialize's and are
		/// forwarded to the matching parameters there.
		/// </summary>
		public static Dialog Show(string titleText, string subjectText, string okText, string noText, Action<DialogResult> actionToExecute, bool resetFocusOnClose = true, bool shouldCloseCurrentDialog = true) {
			Dialog dialog = CreateInstance<Dialog>();
			dialog.Initialize(titleText, subjectText, okText, noText, "DialogPrefab", actionToExecute, shouldCloseCurrentDialog, resetFocusOnClose);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

	    public static Dialog ShowHelipadSelectionDialog(Action<DialogResult> actionToExecute) {
			HelipadSelectionDialog dialog = CreateInstance<HelipadSelectionDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

	    public static Dialog ShowLevelFailed(Action<DialogResult> actionToExecute) {
			LevelFailedDialog dialog = CreateInstance<LevelFailedDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

	    public static Dialog ShowTimeTrialComplete(Action<DialogResult> actionToExecute) {
			TimeTrialCompleteDialog dialog = CreateInstance<TimeTrialCompleteDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		public static Dialog ShowLevelComplete(float scoreFromLevel, Action<DialogResult> actionToExecute) {
			LevelCompleteDialog dialog = CreateInstance<LevelCompleteDialog>();
			dialog.Initialize(scoreFromLevel, actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		public static Dialog ShowPurchaseComplete(string spriteName, string description, Action<DialogResult> actionToExecute) {
			PurchaseCompleteDialog dialog = CreateInstance<PurchaseCompleteDialog>();
			dialog.Initialize(spriteName, description, actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			MusicAndSound.MusicManager.PlayPurchaseCompleteSound();
			return dialog;
		}

		public static Dialog ShowAchievementDialog() {
			// The "." button texts passed below are non-empty, so DialogScript keeps both buttons
			// active while showing "." as their labels.
			AchievementDialog dialog = CreateInstance<AchievementDialog>();
			// ReSharper disable once RedundantDelegateCreation
			dialog.Initialize("Achievements", string.Empty, ".", ".", "AchievementDialogPrefab", delegate { }, true);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}
		
		public static Dialog ShowCreditsDialog(string creditsText, Action<DialogResult> actionToExecute) {
			CreditsDialog dialog = CreateInstance<CreditsDialog>();
			dialog.Initialize(creditsText, actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		public static Dialog ShowSettingsDialog(Action<DialogResult> actionToExecute) {
			SettingsDialog dialog = CreateInstance<SettingsDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		/// <summary>
		/// With shouldCloseOpenDialogs false, the leaderboard stacks on top and the dialogs below
		/// stay open.
		/// </summary>
		public static Dialog ShowLearboardDialog(Action<DialogResult> actionToExecute, bool shouldCloseOpenDialogs) {
			LeaderboardDialog dialog = CreateInstance<LeaderboardDialog>();
			dialog.Initialize(actionToExecute, shouldCloseOpenDialogs);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		public static Dialog ShowTutorialSelectDialog(Action<DialogResult> actionToExecute) {
			TurotialLevelSelectDialog dialog = CreateInstance<TurotialLevelSelectDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}

		public static Dialog ShowSignUpDialog(Action<DialogResult> actionToExecute) {
			SignUpDialog dialog = CreateInstance<SignUpDialog>();
			dialog.Initialize(actionToExecute);
			DialogController.AddNewDialogToShow(dialog);
			return dialog;
		}
	}
}
