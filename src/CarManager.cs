using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets
{
    public class CarManager : UnityEngine.ScriptableObject
    {
        // list of random numbers between zero and the remaining roadsegments that don't have a car on them atm.. must not have the same value once the number is added to the list..
        private List<int> m_RandomNumbers;
        // quantity of cars to be spawned
        private int m_NumberOfCars;

        public List<Car> InitlaizeCars(int numberOfCars, IEnumerable<Assets.RoadSegments.RoadSegment> roadSegmentsToUse)
        {
            var cars = new List<Car>();

            // Reset on every call, because the spawn loop reads the picks by position starting at
            // zero.
            m_RandomNumbers = new List<int>();
            m_NumberOfCars = numberOfCars;

            // we don't want too many cars in one location
            if (numberOfCars >= 4)
            {
                // we are going to split out the maze ientity segments evenly when setting the random segments for the individual cars
                SetRandomNumbers(roadSegmentsToUse);
            }
            else
            {
                // get the random locations of each car
                for (var i = 0; i <= numberOfCars - 1; i++)
                {
                    var shouldRun = true;
                    while (shouldRun)
                    {
                        var availableRoadSegments = roadSegmentsToUse.Where(x => x.HasTrafficFlow == false && x.IsNextToJunction() == false);

                        // The index is drawn among the free pieces and stored as the position in
                        // the full sequence, which the spawn loop reads; the loop retries until the
                        // piece is new, so it needs at least as many free pieces as cars.
                        var randomIndex = Assets.RoadSegments.RoadManager.Random.Next(0, availableRoadSegments.Count());
                        var accutalIndex = roadSegmentsToUse.ToList().IndexOf(availableRoadSegments.ElementAt(randomIndex));
                        if (!m_RandomNumbers.Contains(accutalIndex))
                        {
                            m_RandomNumbers.Add(accutalIndex);

                            shouldRun = false;
                        }
                    }
                }
            }

            // init the cars
            for (var i = 0; i <= numberOfCars - 1; i++)
            {
                // Draws a random value over every CarType name, so the enum is expected to run
                // from zero with no gaps.
                var type = (CarType)Assets.RoadSegments.RoadManager.Random.Next(0, Enum.GetNames(typeof(CarType)).Length);

                var model = Assets.Utilities.ObjectPool.GetObject(type.ToString());
                var roadSegment = roadSegmentsToUse.ElementAt(m_RandomNumbers[i]);
                var booster = Assets.Utilities.ObjectPool.GetObject("CarBooster");
                var flame1 = Assets.Utilities.ObjectPool.GetObject("CarFlameTrail");
                var flame2 = Assets.Utilities.ObjectPool.GetObject("CarFlameTrail");

                var car = UnityEngine.ScriptableObject.CreateInstance<Car>();
                car.Initilize(model, roadSegment, booster, type, flame1, flame2);

                cars.Add(car);
            }

            return cars;
        }

        private void SetRandomNumbers(IEnumerable<Assets.RoadSegments.RoadSegment> roadSegments)
        {
            var segments = new List<Assets.RoadSegments.MazeSegment>
            {
                Assets.RoadSegments.MazeSegment.BottomLeft,
                Assets.RoadSegments.MazeSegment.BottomRight,
                Assets.RoadSegments.MazeSegment.TopLeft,
                Assets.RoadSegments.MazeSegment.TopRight
            };

            // divide the number of cars by the number of maze identity segments there are
            var quantityOfCarsBasedOnMazeSegment = m_NumberOfCars / segments.Count;
            // The remainder goes one car each to the first quarters in list order, e.g. 10 cars
            // gives 3, 3, 2, 2 for BottomLeft, BottomRight, TopLeft, TopRight.
            var remainingCars = m_NumberOfCars % segments.Count;

            // get a different random number for each identity segment
            foreach (var segment in segments)
            {
                var quantity = quantityOfCarsBasedOnMazeSegment;
                if (remainingCars > 0)
                {
                    quantity++;
                    remainingCars--;
                }

                SetRandomNumbersBasedOnMazeSegment(quantity, segment, roadSegments);
            }
        }

        private void SetRandomNumbersBasedOnMazeSegment(int numberOfCars, Assets.RoadSegments.MazeSegment currentSegment, IEnumerable<Assets.RoadSegments.RoadSegment> roadSegments)
        {
            for (var i = 0; i <= numberOfCars - 1; i++)
            {
                var shouldRun = true;
                while (shouldRun)
                {
                    var availableRoadSegments = roadSegments
                        .Where(x => x.HasTrafficFlow == false && x.IsNextToJunction() == false && x.MazeSegment == currentSegment).ToList();

                    // An empty quarter makes ElementAt throw on the next line, since Next(0, 0)
                    // returns zero.
                    var randomIndex = Assets.RoadSegments.RoadManager.Random.Next(0, availableRoadSegments.Count);
                    var randomSegment = availableRoadSegments.ElementAt(randomIndex);
                    // The stored number is the position in the full sequence, not in the filtered
                    // quarter list, because the spawn loop reads it back with ElementAt on the
                    // full sequence.
                    var accutalIndex = roadSegments.ToList().IndexOf(randomSegment);
                    // A segment already picked is only taken again when the quarter has fewer free
                    // pieces than its car count, so the retry loop can still finish.
                    if (!m_RandomNumbers.Contains(accutalIndex) || availableRoadSegments.Count < numberOfCars)
                    {
                        m_RandomNumbers.Add(accutalIndex);
                        shouldRun = false;
                    }
                }
            }
        }
    }
}
