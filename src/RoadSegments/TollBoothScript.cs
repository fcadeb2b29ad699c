using UnityEngine;
using UnityEngine.UI;

namespace Assets.RoadSegments
{
    /// <summary>
    /// Canvas over a toll booth that tells the player what opens the area beyond it.
    /// </summary>
    public class TollBoothScript : MonoBehaviour
    {
        public Text RequirementText;

        /// <summary>
        /// Places the canvas 2 units above the toll segment and shows "Open", or the player level
        /// still needed to open it.
        /// </summary>
        public void UpdateCanvas(Vector3 position, int playerLevelRequiredToOpen)
        {
            transform.position = position + new Vector3(0.0f, 2f, 0.0f);

            if (Player.Current.PlayerLevel >= playerLevelRequiredToOpen)
            {
                RequirementText.text = "Open";
            }
            else
            {
                RequirementText.text = string.Format("Reach player level {0} to open", playerLevelRequiredToOpen);
            }
        }
    }
}
