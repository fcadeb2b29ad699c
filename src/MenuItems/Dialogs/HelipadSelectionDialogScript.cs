using Assets.RoadSegments;
using UnityEngine.UI;

namespace Assets.MenuItems.Dialogs {
	internal class HelipadSelectionDialogScript : DialogScript {
		public Button Helipad1Button;	
		public Button Helipad2Button;
		public Button Helipad3Button;
		public Button Helipad4Button;
		

		/// <summary>
		/// helipadNumber comes from the button's click binding. The dialog hides itself without
		/// going through ButtonClicked, so no result callback runs; it leaves the open list as
		/// ButtonClicked does.
		/// </summary>
		public void SetDestination(int helipadNumber) {
			RoadManager.Character.SelectedHelicopter.TakeOff(helipadNumber);
			HideDialog();
			DialogController.RemoveDialog(this);
		}
	}
}
