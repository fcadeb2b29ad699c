/*
 * Describes a character for the carousel that unlocks at player level 5. Selecting it sets the
 * shared gold road-cross flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character4CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Zoe"; }
        }

        public string GameObjectName
        {
            get { return "ZoePrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited road crosses"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 4 reports locked and level 5 unlocked. The unlock text states the same
                // number, so change both together.
                return (Player.Current.PlayerLevel >= 5);
            }
        }
        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 5";
            }
        }

        public void OnItemSelected()
        {
            // Remains set until deselection or CharacterPowerUp.ResetAll clears it.
            CharacterPowerUp.Current.HasGoldRoadCrosses = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldRoadCrosses = false;

        }


        
    }
}
