/*
 * Describes the starting character for the carousel. It is always selectable and has no unlock
 * text. Selecting it sets the shared CharacterPowerUp XP multiplier to 2, and deselecting it sets
 * the multiplier back to 1.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character1CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Vincent"; }
        }

        public string GameObjectName
        {
            get { return "VincentPrefab"; }
        }

        public string SubjectText
        {
            get { return "2X XP bonus for completing levels"; }
        }

        public bool IsSelectable
        {
            get
            {
                return true;
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return string.Empty;
            }
        }

        public void OnItemSelected()
        {
            // Writes the single shared instance, so the multiplier stays at 2 until deselection or
            // CharacterPowerUp.ResetAll sets it back to 1.
            CharacterPowerUp.Current.XpMultipler = 2;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.XpMultipler = 1;

        }


        
    }
}
