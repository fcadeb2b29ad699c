/*
 * Describes a character for the carousel that unlocks at player level 20. Selecting it sets the
 * shared gold overtake flag on CharacterPowerUp, and deselecting it clears the flag.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character7CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Ruby"; }
        }

        public string GameObjectName
        {
            get { return "RubyPrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited overtakes"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 19 reports locked and level 20 unlocked. The unlock text below repeats
                // this number.
                return (Player.Current.PlayerLevel >= 20);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 20";
            }
        }

        public void OnItemSelected()
        {
            // Remains set until deselection or CharacterPowerUp.ResetAll clears it.
            CharacterPowerUp.Current.HasGoldOvertakes = true;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.HasGoldOvertakes = false;

        }


        
    }
}
