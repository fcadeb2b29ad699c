/*
 * Message script for the image prefab; it adds only the image that WhatsNewMessage.SetValues
 * fills.
 */
using UnityEngine.UI;

namespace Assets.Instructions
{
    public class WhatsNewMessageScript : InformationMessageScript
    {
#pragma warning disable 0649
        public Image FeaturedImage;
#pragma warning restore 0649
    }
}
