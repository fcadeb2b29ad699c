/*
 * Builds a credits dialog by passing a fixed title, the given text, a scroll-view prefab name and
 * the result callback to the base Initialize.
 */
namespace Assets.MenuItems.Dialogs
{
    using System;

    internal class CreditsDialog : Dialog
    {
        public void Initialize(string creditsText, Action<DialogResult> actionToExecute)
        {
            this.Initialize(
                "Credits", 
                creditsText, 
                ".", 
                ".", 
                "InformationScrollViewPrefab", 
                actionToExecute, 
                true, 
                true);
        }
    }
}
