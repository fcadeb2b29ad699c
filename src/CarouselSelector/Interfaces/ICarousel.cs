namespace Assets.CarouselSelector.Interfaces
{
    /// <summary>
    /// An ordered set of carousel items with one selected.
    /// </summary>
    public interface ICarousel
    {
        ICarouselItem SelectedItem { get; }

        void InitialiseCarousel();

        void MoveToNextItem();

        void MoveToPreviousItem();
    }
}
