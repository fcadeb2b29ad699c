/*
 * Describes a character for the carousel that unlocks at player level 15. Selecting it sets the
 * shared gold U-turn flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character6CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Remy"; }
        }

        public string GameObjectName
        {
            // This name is what the carousel display loads and what CarouselUIScript reports as
            // SelectedItemName.
            get { return "HeroPrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited u-turns"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 14 reports locked and level 15 unlocked. The unlock text must track this
                // number.
                return (Player.Current.PlayerLevel >= 15);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 15";
            }
        }

        public void OnItemSelected()
        {
            CharacterPowerUp.Current.HasGoldUTurns = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldUTurns = false;

        }


        
    }
}
