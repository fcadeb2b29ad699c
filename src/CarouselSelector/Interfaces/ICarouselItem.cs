namespace Assets.CarouselSelector.Interfaces
{
    /// <summary>
    /// One choice in a carousel, shown by its model and texts.
    /// </summary>
    public interface ICarouselItem
    {
        string Title { get; }

        string GameObjectName { get; }

        string SubjectText { get; }

        bool IsSelectable { get; }

        string RequirmentToUnlockText { get; }

        void OnItemSelected();
    }
}
