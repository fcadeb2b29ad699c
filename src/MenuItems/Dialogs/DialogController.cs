using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	/// <summary>
	/// Keeps the open dialogs as a stack; the last one added is CurrentDialog. Dialogs that are
	/// closed but not yet destroyed stay in a separate hiding list.
	/// </summary>
	public static class DialogController {

		private static List<Dialog> m_Dialogs;
		private static List<Dialog> m_DialogsHiding;
		public static List<Dialog> Dialogs {
			get {
				if (m_Dialogs == null) {
					m_Dialogs = new List<Dialog>();
				}
				return m_Dialogs;
			}
		}

		public static void AddNewDialogToShow(Dialog dialog) {
			if (m_Dialogs == null) {
				m_Dialogs = new List<Dialog>();
			}

			// Dialogs that leave the others open, such as the leaderboard opened from a results
			// screen, stack on top instead. Hidden dialogs leave the open list, as in
			// HideAllDialogs.
			if (dialog.ShouldCloseCurrentDialog) {
				for (int i = 0; i < m_Dialogs.Count; i++) {
					m_Dialogs[i].HideDialog();
				}
				m_Dialogs = new List<Dialog>();
			}
			
			// Reading DialogGameObject here loads the prefab, so PrefabLoaded has run before
			// ShowDialog.
			dialog.DialogGameObject.GetComponent<DialogScript>().ShowDialog();
			m_Dialogs.Add(dialog);
		}

		
		public static void DestroyCurrentDialog(GameObject gameObject) {
			// Every dialog's DialogGameObject is read, which loads the prefab for any dialog that
			// has not loaded one yet.
			Dialog destroyObject = Dialogs.FirstOrDefault(d => d.DialogGameObject.Equals(gameObject));
			if (destroyObject != null) {
				Dialogs.Remove(destroyObject);
			}
		}

		public static void HideAllDialogs() {
			if (m_DialogsHiding == null) {
				m_DialogsHiding = new List<Dialog>();
			}
			for (int i = 0; i < Dialogs.Count; i++ ) {
				Dialog dialog = m_Dialogs[i];
				dialog.HideDialog();
				m_DialogsHiding.Add(dialog);
			}
			m_Dialogs = new List<Dialog>();
		}

		public static void AcceptCurrentDialog() {
			CurrentDialog.DialogScript.OkButtonClicked();
		}

		public static void HideCurrentDialog() {
			CurrentDialog.DialogScript.CancelButtonClicked();
		}

		public static void RemoveDialog(DialogScript current) {
			Dialog dialog = m_Dialogs.FirstOrDefault(x => x.DialogScript == current);
			if (dialog != null)
			{
				m_Dialogs.Remove(dialog);
				if (m_DialogsHiding == null) {
					m_DialogsHiding = new List<Dialog>();
				}
				m_DialogsHiding.Add(dialog);
			}
		}

		public static Dialog CurrentDialog {
			get {
				// This throws if m_Dialogs was never created. AcceptCurrentDialog and
				// HideCurrentDialog also fail when no dialog is open.
				if (m_Dialogs.Any()) {
					return m_Dialogs.ElementAt(m_Dialogs.Count - 1);
				}
				return null;
			}
		}

		/// <summary>
		/// Destroys open dialogs first, then the hiding list. Closing an open dialog takes it out of
		/// the open list, so that list is walked from its end; both lists are replaced afterwards.
		/// </summary>
		public static void DestroyAllDialogs() {
			for(int i=Dialogs.Count-1;i>=0;i-- ) {
				Dialogs[i].DestroyDialog();
			}
			m_Dialogs = new List<Dialog>();

			if (m_DialogsHiding != null) {
				for (int i = 0; i < m_DialogsHiding.Count; i++) {
					Dialog dialog = m_DialogsHiding[i];
					if (dialog != null)
					{
						dialog.DestroyDialog();
					}
				}
			}
			m_DialogsHiding = new List<Dialog>();
		}

		public static void AddDialogToHidingList(Dialog dialog) {
			if (m_DialogsHiding == null) {
				m_DialogsHiding = new List<Dialog>();
			}
			m_DialogsHiding.Add(dialog);
		}

		public static bool HasActiveDialogs() {
			return m_Dialogs != null && m_Dialogs.Any();
		}
	}
}
