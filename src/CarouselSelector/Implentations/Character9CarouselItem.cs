/*
 * Describes a character for the carousel that unlocks at player level 30. Selecting it sets the
 * shared gold helicopter-ticket flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    internal class Character9CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Boss"; }
        }

        public string GameObjectName
        {
            get { return "TheBossPrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited helicopter tickets"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 29 reports locked and level 30 unlocked. The unlock text below repeats
                // this number.
                return (Player.Current.PlayerLevel >= 30);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 30";
            }
        }

        public void OnItemSelected()
        {
            // Remains set until deselection or CharacterPowerUp.ResetAll clears it.
            CharacterPowerUp.Current.HasGoldHelicopterTickets = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldHelicopterTickets = false;

        }


        
    }
}
