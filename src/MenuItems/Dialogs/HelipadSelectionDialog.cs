/*
 * Configures the destination dialog with a fixed title and OK text and no cancel button. Once the
 * prefab is loaded, it enables the first two helipad buttons only for open expansions and relinks
 * navigation around the disabled ones.
 */
using System;
using UnityEngine.UI;
using Assets.RoadSegments;
using Assets.MenuItems.NewUI;
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	public class HelipadSelectionDialog : Dialog {
		public void Initialize(Action<DialogResult> actionToExecute) {
			Initialize("Select Destination", "", "Ok", "", "HelipadDestinationDialogPrefab", actionToExecute);
		}

		public override void PrefabLoaded() {
			// The prefab must carry a HelipadSelectionDialogScript; otherwise the cast yields null
			// and the next line throws.
			var helipadSelectionDialogScript = DialogScript as HelipadSelectionDialogScript;
			helipadSelectionDialogScript.Helipad1Button.enabled = RoadManager.IsExpansionOpen("Assets.RoadSegments.OldTownExpansion");
			helipadSelectionDialogScript.Helipad2Button.enabled = RoadManager.IsExpansionOpen("Assets.RoadSegments.CentralParkExpansion");

            // With button 2 disabled, buttons 3 and 4 are linked vertically to each other.
            if (!helipadSelectionDialogScript.Helipad2Button.enabled) {
                UiFocusHelper.SetNavigationOnMenuItems(helipadSelectionDialogScript.Helipad3Button, helipadSelectionDialogScript.Helipad4Button, ButtonNavigationDirection.Vertical);
            }

            // With only button 2 of the first two enabled, button 3 links vertically to both 4 and
            // 2, and button 1 links horizontally to 4.
            if (helipadSelectionDialogScript.Helipad2Button.enabled && !helipadSelectionDialogScript.Helipad1Button.enabled) {
                UiFocusHelper.SetNavigationOnMenuItems(helipadSelectionDialogScript.Helipad3Button, helipadSelectionDialogScript.Helipad4Button, ButtonNavigationDirection.Vertical);
                UiFocusHelper.SetNavigationOnMenuItems(helipadSelectionDialogScript.Helipad3Button, helipadSelectionDialogScript.Helipad2Button, ButtonNavigationDirection.Vertical);
                UiFocusHelper.SetNavigationOnMenuItems(helipadSelectionDialogScript.Helipad1Button, helipadSelectionDialogScript.Helipad4Button, ButtonNavigationDirection.Horizontal);
            }
        }
	}
}
