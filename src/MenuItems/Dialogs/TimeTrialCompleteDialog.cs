/*
 * Shows the results at the end of a time trial. Initialize sets up the base dialog with the
 * results prefab. Once that prefab is loaded, PrefabLoaded fills its three text fields from
 * RoadManager.TimeTrialManager and starts the text animation.
 */
namespace Assets.MenuItems.Dialogs
{
    using System;
    using RoadSegments;
    using UnityEngine;

    /// <summary>
    /// Defines the <see cref="TimeTrialCompleteDialog" />
    /// </summary>
    public class TimeTrialCompleteDialog : Dialog
    {
        #region Methods

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="actionToExecute">The actionToExecute<see cref="Action{DialogResult}" /></param>
        public void Initialize(Action<DialogResult> actionToExecute)
        {
            Initialize("Time Trial Complete", "", "Next", "", "TimeTrialCompleteDialogPrefab", actionToExecute, true, false);
        }

        /// <summary>
        /// The PrefabLoaded
        /// </summary>
        public override void PrefabLoaded()
        {
            // The as cast gives null when the prefab carries a different DialogScript type. In
            // that case no text is filled and the ShowText animation is never set.
            var script = this.DialogScript as TimeTrialCompleteDialogScript;

            if (script != null)
            {
                script.CharactersCollectedText.text = RoadManager.TimeTrialManager.NumberOfCharatersDelivered.ToString();
                script.TimeTakenText.text = RoadManager.TimeTrialManager.TotalTimeTaken.ToString();
                script.GradeText.text = RoadManager.TimeTrialManager.TimeTrialGrade.ToString();
                this.DialogScript.DialogAnimator.SetBool("ShowText", true);
            }
        }
        #endregion Methods
    }

    public class TimeTrialCompleteDialogScript : DialogScript
    {
        public UnityEngine.UI.Text CharactersCollectedText;
        public UnityEngine.UI.Text TimeTakenText;
        public UnityEngine.UI.Text GradeText;
    }
}
