namespace Assets.MenuItems.Dialogs
{
    /// <summary>
    /// The button a dialog was closed with.
    /// </summary>
    public enum DialogResult
    {
        Accepted,
        Rejected
    }
}
