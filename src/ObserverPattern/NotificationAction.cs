/*
 * Named string keys for game events, grouped into cars and road crossing, trains and stations, and
 * helicopters. Each value equals its field name, so two keys differ exactly when their names do.
 * The fields are static but neither readonly nor const, so any code can reassign one, and
 * comparisons then match the new value.
 */
namespace Assets.ObserverPattern
{
    public static class NotificationAction
    {
        /// <summary>
        /// Events for cars, car selection, navigation buttons and road crossing.
        /// </summary>
        public static string CarTurnAround = "CarTurnAround";
        public static string CarSelected = "CarSelected";
        public static string PlayerGotIntoCar = "PlayerGotIntoCar";
        public static string PlayerGotOutOfCar = "PlayerGotOutOfCar";
        public static string CarIsOvertaking = "CarIsOvertaking";
        public static string PlayerHasChosenToGetInCar = "PlayerHasChosenToGetInCar";
        public static string PlayerHasChosenCarDirection = "PlayerHasChosenCarDirection";
        public static string CarHasGoneInPlayersChosenDirection = "CarHasGoneInPlayersChosenDirection";
        public static string UserHasToggledDirectionButton = "UserHasToggledDirectionButton";
        public static string NavigateToPlayerButtonPressed = "NavigateToPlayerButtonPressed";
        public static string NavigateToDestinationButtonPressed = "NavigateToDestinationButtonPressed";
        public static string NavigateToSelectedCarButtonPressed = "NavigateToSelectedCarButtonPressed";
        public static string CarSelectorShown = "CarSelectorShown";
        public static string CarSelectorHidden = "CarSelectorHidden";
        public static string PlayerHasCrossedRoad = "PlayerHasCrossedRoad";
        public static string PlayerKickedOutOfCar = "PlayerKickedOutOfCar";
        public static string ExpansionOpen = "ExpansionOpen";

        /// <summary>
        /// Train and station events.
        /// </summary>
        public static string PlayerGotIntoTrain = "PlayerGotIntoTrain";
        public static string PlayerGotOutOfTrain = "PlayerGotOutOfTrain";
        public static string PlayerReachedStation = "PlayerReachedStation";
        public static string PlayerLeftStation = "PlayerLeftStation";

        /// <summary>
        /// Helicopter events.
        /// </summary>
        public static string PlayerGotInHelicopter = "PlayerGotInHelicopter";
        public static string PlayerGotOutOfHelicopter = "PlayerGotOutOfHelicopter";
    }
}
