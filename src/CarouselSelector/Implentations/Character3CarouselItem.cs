/*
 * Describes a character for the carousel that unlocks at player level 3. Selecting it gives 30
 * extra seconds per mission through the shared CharacterPowerUp, and deselecting it removes them.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.Characters;

namespace Assets.CarouselSelector.Implentations
{
    class Character3CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Adam"; }
        }

        public string GameObjectName
        {
            get { return "AdamPrefab"; }
        }

        public string SubjectText
        {
            get { return "Extra 30 seconds for each mission"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Level 2 reports locked and level 3 unlocked. The unlock text repeats the same
                // number.
                return (Player.Current.PlayerLevel >= 3);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 3";
            }
        }

        public void OnItemSelected()
        {
            // The value is in seconds, matching the subject text; 0 is the neutral value that
            // deselection and ResetAll restore.
            CharacterPowerUp.Current.AdditionalTime = 30;

        }

        public void OnItemDeselected()
        {
            CharacterPowerUp.Current.AdditionalTime = 0;

        }


        
    }
}
