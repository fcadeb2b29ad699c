/*
 * Describes a character for the carousel that unlocks at player level 10. Selecting it sets the
 * shared gold boost flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character5CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Carl"; }
        }

        public string GameObjectName
        {
            get { return "CarlPrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited boosts"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 9 reports locked and level 10 unlocked. The unlock text must track this
                // number.
                return (Player.Current.PlayerLevel >= 10);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 10";
            }
        }

        public void OnItemSelected()
        {
            // Remains set until deselection or CharacterPowerUp.ResetAll clears it.
            CharacterPowerUp.Current.HasGoldBoosts = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldBoosts = false;

        }


        
    }
}
