/*
 * Each frame, runs Update on every open dialog and parents its game object under the UI canvas,
 * which Start copied from the inspector into a static field.
 */
using UnityEngine;

namespace Assets.MenuItems.Dialogs {
	public class DialogGameObjectScript : MonoBehaviour {

		public GameObject UiCavas;
		public static GameObject UICanvas;
        
		// Use this for initialization
		private void Start () {
			UICanvas = UiCavas;
		}
	
		// Update is called once per frame
		private void Update () {
			for (int i = 0; i < DialogController.Dialogs.Count; i++) {
				Dialog openDialog = DialogController.Dialogs[i];
				openDialog.Update();
				openDialog.DialogGameObject.transform.SetParent(UICanvas.transform, false);
			}
		}
	}
}
