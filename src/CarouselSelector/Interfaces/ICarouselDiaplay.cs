using UnityEngine;

namespace Assets.CarouselSelector.Interfaces
{
    /// <summary>
    /// Shows the model of the selected carousel item.
    /// </summary>
    public interface ICarouselDiaplay
    {
        void LoadVisualItem(string assetName, Vector3 position, Quaternion rotation);

        void Cleanup();
    }
}
