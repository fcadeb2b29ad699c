/*
 * Describes an always-selectable character for the carousel. Selecting it sets the shared
 * CharacterPowerUp coin multiplier to 2, and deselecting it restores 1, the neutral value.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    public class Character2CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Mia"; }
        }

        public string GameObjectName
        {
            get { return "MiaPrefab"; }
        }

        public string SubjectText
        {
            get { return "2X Coin bonus for completing levels"; }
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
            // Stays in effect on the shared instance until deselection or
            // CharacterPowerUp.ResetAll puts it back to 1.
            CharacterPowerUp.Current.CoinMultipler = 2;
        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.CoinMultipler = 1;
        }

        
    }
}
