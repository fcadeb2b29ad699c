namespace Assets.MenuItems.NewUI
{
    /// <summary>
    /// Direction in which buttons are joined for controller navigation.
    /// </summary>
    public enum ButtonNavigationDirection
    {
        Horizontal,
        Vertical
    }
}
