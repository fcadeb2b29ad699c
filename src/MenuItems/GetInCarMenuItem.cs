/*
 * Hails the currently selected car while the character is at the roadside, and the label changes
 * to Hailing once the character has picked that car.
 */
using Assets.RoadSegments;

namespace Assets.MenuItems
{
    public class GetInCarMenuItem : MenuItem
    {
        #region Overrides 

        public override string Text
        {
            get
            {
                string text = "Get In";

                // Hailing needs both cars to be non-null and the same object. Before Execute runs,
                // or after another car has been selected, the label reads Get In.
                if (RoadManager.Character.SelectedCar != null && RoadManager.SelectedCar != null && RoadManager.SelectedCar == RoadManager.Character.SelectedCar)
                {
                    text = "Hailing";
                }

                return text;
            }
        }

        public override void Execute()
        {
            base.Execute();

            // Starts the waving animation, then records the road's selected car as the character's
            // car. The Text check above reads this pairing back.
            RoadManager.Character.Animator.SetBool("IsWaving", true);
            RoadManager.Character.SelectedCar = RoadManager.SelectedCar;
        }

        public override bool ShouldShow
        {
            get { return RoadManager.Character.IsPlayerAtRoadSide; }
        }

        public override bool ShouldHighlight
        {
            get { return false; }
        }

        public override string IconName
        {
            get
            {
                return "GetInArrow";
            }
        }
        #endregion
    }
    
}
