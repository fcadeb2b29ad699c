/*
 * Describes one character for the selection carousel: fixed display strings, a player-level gate,
 * and a pair of callbacks that turn the road's patience reduction off when the character is
 * selected and restore the default when it is deselected.
 */
using Assets.CarouselSelector.Interfaces;
using Assets.RoadSegments;

namespace Assets.CarouselSelector.Implentations
{
    internal class Character10CarouselItem : ICarouselItem
    {
        public string Title
        {
            get { return "Eve"; }
        }

        public string GameObjectName
        {
            get { return "EvePrefab"; }
        }

        public string SubjectText
        {
            get { return "Unlimited patience"; }
        }

        public bool IsSelectable
        {
            get
            {
                // Unlocks at level 35 or above; level 34 still reports locked. The unlock text
                // below repeats the number, so both must change together.
                return (Player.Current.PlayerLevel >= 35);
            }
        }

        public string RequirmentToUnlockText
        {
            get
            {
                return "Reach player level 35";
            }
        }

        public void OnItemSelected()
        {
            RoadManager.PatienceReductionLevel = 0;

        }

        public void OnItemDeselected()
        {
            // CharacterPowerUp.ResetAll restores the same default.
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;

        }


        
    }
}
