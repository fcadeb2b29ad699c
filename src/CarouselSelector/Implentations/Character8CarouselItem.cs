/*
 * Describes a character for the carousel that unlocks at player level 25. Selecting it sets the
 * shared gold train-ticket flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character8CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Lola"; }
        }

        public string GameObjectName
        {
            get { return "LolaPrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited train tickets"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 24 reports locked and level 25 unlocked. The unlock text below repeats
                // this number.
                return (Player.Current.PlayerLevel >= 25);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 25";
            }
        }

        public void OnItemSelected()
        {
            // Remains set until deselection or CharacterPowerUp.ResetAll clears it.
            CharacterPowerUp.Current.HasGoldTrainTickets = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldTrainTickets = false;

        }


        
    }
}
