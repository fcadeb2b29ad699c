/*
 * Models one square tile of a road grid. Each RoadSegment sits at fixed x/z coordinates and finds
 * its neighbours by searching RoadManager.RoadSegments for a tile exactly one unit away. It also
 * decides whether a Car may enter it. InitilizeRoadSegment must run first, because it stores the
 * coordinates, renderer and car list, and for crossroads it creates the two timers that Update
 * ticks to switch between a flowing and a paused phase. Subclasses choose the prefab and its
 * rotation and override the virtual direction lists. Lane offsets, textures and safe turns all
 * switch with Player.Current.SideOfRoad.
 */
using Assets.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.RoadSegments
{

    /// <summary>
    /// Base tile whose virtual members default to no traffic flow, type None and null direction
    /// lists. A plain RoadSegment therefore can't drive the crossroads setup, the T-junction branch
    /// of CanCarEnter or IsNextToJunction without a subclass that overrides them.
    /// </summary>
    public class RoadSegment : ModelBase
    {
        public Vector3 LeftSideStartPosition;
        public Vector3 LeftSideMiddlePosition;
        public Vector3 LeftSideEndPosition;
        public Vector3 RightSideStartPosition;
        public Vector3 RightSideMiddlePosition;
        public Vector3 RightSideEndPosition;
        public Vector3 TopSideStartPosition;
        public Vector3 TopSideMiddlePosition;
        public Vector3 TopSideEndPosition;
        public Vector3 BottomSideStartPosition;
        public Vector3 BottomSideMiddlePosition;
        public Vector3 BottomSideEndPosition;
        public Direction TrafficFlowDirection { get; set; }
        /// <summary>
        /// Set only by the crossroads timer callbacks below. InitilizeRoadSegment never assigns it,
        /// so it starts at the enum's default value.
        /// </summary>
        public TrafficFlowState TrafficFlowState { get; set; }        
        /// <summary>
        /// Captured at the end of InitilizeRoadSegment. SetColour() puts it back while a
        /// traffic-flow segment is Paused.
        /// </summary>
        private Texture2D m_StartingTexture;
        /// <summary>
        /// Per-direction textures that SetColour() picks from TrafficFlowDirection and
        /// Player.Current.SideOfRoad. Any one left null keeps whatever texture is already on the
        /// material.
        /// </summary>
        public Texture2D RightLeftHandDrive;
        public Texture2D LeftLeftHandDrive;
        public Texture2D UpLeftHandDrive;
        public Texture2D DownLeftHandDrive;

        public Texture2D RightRightHandDrive;
        public Texture2D LeftRightHandDrive;
        public Texture2D UpRightHandDrive;
        public Texture2D DownRightHandDrive;
        
        /// <summary>
        /// Colour of the first material, captured at initialisation so that ResetColour can undo
        /// Highlight.
        /// </summary>
        private Color m_StartingColor;
        private GameObject m_Model;
        /// <summary>
        /// Tile coordinates stored at initialisation. Position and every neighbour search read
        /// these values, not the model's transform.
        /// </summary>
        private float m_XPosition;
        private float m_ZPostion;
        public RoadArea RoadArea { get; set; }
        private UnityTimer m_TrafficFlowTimer;
        private UnityTimer m_PauseTimer;
        /// <summary>
        /// Crossroads only: the order in which flow directions rotate, and the index of the current
        /// one. The sequence is enumerated again on every Count and ElementAt call, so it must
        /// yield the same items in the same order each time.
        /// </summary>
        private IEnumerable<Direction> m_PossibleFlowDirections;
        private int m_TrafficDirectionIndex;
        public MazeSegment MazeSegment { get; private set; }

        public void InitilizeRoadSegment(GameObject model, float xPosition, float zPosition)
        {
            LeftSideStartPosition = new Vector3(xPosition - 0.15f, 0.0f, zPosition - 0.5f);
            LeftSideMiddlePosition = new Vector3(xPosition - 0.15f, 0.0f, zPosition - 0.15f);
            LeftSideEndPosition = new Vector3(xPosition - 0.15f, 0.0f, zPosition + 0.5f);
            RightSideStartPosition = new Vector3(xPosition + 0.15f, 0.0f, zPosition + 0.5f);
            RightSideMiddlePosition = new Vector3(xPosition + 0.15f, 0.0f, zPosition + 0.15f);
            RightSideEndPosition = new Vector3(xPosition + 0.15f, 0.0f, zPosition - 0.5f);
            TopSideStartPosition = new Vector3(xPosition - 0.5f, 0.0f, zPosition + 0.15f);
            TopSideMiddlePosition = new Vector3(xPosition - 0.15f, 0.0f, zPosition + 0.15f);
            TopSideEndPosition = new Vector3(xPosition + 0.5f, 0.0f, zPosition + 0.15f);
            BottomSideStartPosition = new Vector3(xPosition + 0.5f, 0.0f, zPosition - 0.15f);
            BottomSideMiddlePosition = new Vector3(xPosition + 0.15f, 0.0f, zPosition - 0.15f);
            BottomSideEndPosition = new Vector3(xPosition - 0.5f, 0.0f, zPosition - 0.15f);

            model.transform.position = new Vector3(xPosition, 0.0f, zPosition);
            this.SetModel(model);
            this.Renderer = model.GetComponent<Renderer>();
            this.m_Model = model;
            m_XPosition = xPosition;
            m_ZPostion = zPosition;
            // The starting colour is read before any highlight can change it, and later calls such
            // as ResetColour and Highlight use Renderer without a null check. Calling them before
            // this method has run throws.
            this.m_StartingColor = this.Renderer.materials[0].color;
            this.Cars = new List<Car>();
            // A crossroads cycles through its flow directions: 5 s Flowing in one direction, then
            // 3 s Paused, then the next direction. The two timer callbacks restart each other, so
            // the cycle keeps going as long as Update ticks the timers.
            if (RoadSegmentType == RoadSegmentType.CrossRoads)
            {
                // The base GetTrafficFlowDirections returns null, so a segment reporting
                // CrossRoads must override it with at least one direction, or ElementAt(0) throws.
                m_PossibleFlowDirections = GetTrafficFlowDirections();
                m_TrafficDirectionIndex = 0;
                TrafficFlowDirection = m_PossibleFlowDirections.ElementAt(m_TrafficDirectionIndex);
                this.m_TrafficFlowTimer = ScriptableObject.CreateInstance<UnityTimer>();
                this.m_TrafficFlowTimer.SetInterval(5f);
                this.m_TrafficFlowTimer.Elapsed += (object sender, EventArgs e) => { TrafficTimerComplete(); };
                // With AutoReset off, each timer fires once per Begin. The next phase starts only
                // when the other callback calls Begin.
                this.m_TrafficFlowTimer.AutoReset = false;

                this.m_PauseTimer = ScriptableObject.CreateInstance<UnityTimer>();
                this.m_PauseTimer.SetInterval(3f);
                this.m_PauseTimer.Elapsed += (object sender, EventArgs e) => { PauseTimerComplete(); };
                this.m_PauseTimer.AutoReset = false;
                // Only the flow timer starts here, so the first phase timed is the flow phase for
                // the first direction in the list.
                this.m_TrafficFlowTimer.Begin();
            }
            
            m_StartingTexture = (Texture2D)this.Renderer.material.mainTexture;

        }

        public List<TollBooth> TollBooths { get; private set; }

        /// <summary>
        /// Marks the tile as a closed toll and places two booths 0.43 either side of its centre,
        /// facing opposite ways. The first booth gets true as its last argument. Calling this again
        /// replaces the booth list.
        /// </summary>
        public void SetUpTollRoad()
        {
            IsToll = true;
            IsOpen = false;
            TollBooths = new List<TollBooth>(2);
            // A StraightRoadAcross gets its booths offset along z at 0 and 180 degrees. Every
            // other segment type gets x offsets at -90 and 90 degrees.
            if (this is StraightRoadAcross)
            {
                TollBooths.Add(TollBooth.Create(this.Position + new Vector3(0, 0, 0.43f), 0, true));
                TollBooths.Add(TollBooth.Create(this.Position - new Vector3(0, 0, 0.43f), 180, false));
            }
            else
            {
                TollBooths.Add(TollBooth.Create(this.Position - new Vector3(0.43f, 0, 0f), - 90, true));
                TollBooths.Add(TollBooth.Create(this.Position + new Vector3(0.43f, 0, 0f), 90, false));
            }
        }

        public bool IsToll { get; set; }

        public bool IsOpen { get; set; }

        /// <summary>
        /// Assigns this tile to a quadrant of the bounding box of segmentsToUse. A tile exactly on
        /// a centre line counts as Right or Top, because only a strict less-than picks Left or
        /// Bottom. An empty segmentsToUse makes Min throw.
        /// </summary>
        public void SetMazeSgement(IEnumerable<RoadSegment> segmentsToUse)
        {
            var minX = segmentsToUse.Min(x => x.Position.x);
            var maxX = segmentsToUse.Max(x => x.Position.x);
            var minZ = segmentsToUse.Min(x => x.Position.z);
            var maxZ = segmentsToUse.Max(x => x.Position.z);

            // For example, tiles spanning x 0..4 and z 0..2 give a centre of (2, 1). A tile at (2,
            // 0) fails x < 2 but passes z < 1, so it becomes BottomRight.
            var centerOfSegment = new Vector2(minX + ((maxX - minX) / 2), minZ + ((maxZ - minZ) / 2));
            if (this.Position.x < centerOfSegment.x)
            {
                if (this.Position.z < centerOfSegment.y)
                {
                    this.MazeSegment = MazeSegment.BottomLeft;
                }
                else
                {
                    this.MazeSegment = MazeSegment.TopLeft;
                }
            }
            else
            {
                if (this.Position.z < centerOfSegment.y)
                {
                    this.MazeSegment = MazeSegment.BottomRight;
                }
                else
                {
                    this.MazeSegment = MazeSegment.TopRight;
                }
            }
        }

        public virtual void Initilize(float xPosition, float zPosition)
        {
           
        }

        /// <summary>
        /// Takes a pooled traffic-light object and moves it to the model's position, so it needs
        /// InitilizeRoadSegment to have set m_Model. Transform.Rotate adds to the object's current
        /// rotation rather than setting it.
        /// </summary>
        public void AddTrafficLight(float rotation)
        {
            var gameObject = ObjectPool.GetObject("TrafficLightPrefab");
            gameObject.transform.position = m_Model.transform.position;
            gameObject.transform.Rotate(0, 0, rotation);
            this.SetModel(gameObject);
        }

        /// <summary>
        /// Steps one unit from this tile: Up is +z, Down is -z and Right is +x. Every other value,
        /// including None and Left, steps -x. Returns null when no segment occupies that spot.
        /// </summary>
        public RoadSegment GetNextSegment(Direction direction)
        {
            Vector3 nextPosition;
            if (direction == Direction.Up)
            {
                nextPosition = new Vector3(Position.x, Position.y, Position.z + 1);
            }
            else if (direction == Direction.Down)
            {
                nextPosition = new Vector3(Position.x, Position.y, Position.z - 1);
            }
            else if (direction == Direction.Right)
            {
                nextPosition = new Vector3(Position.x + 1, Position.y, Position.z);
            }
            else
            {
                nextPosition = new Vector3(Position.x - 1, Position.y, Position.z);
            }

            // Unity's Vector3 == compares within a small tolerance, so tiny float drift in stored
            // positions still matches.
            return RoadManager.RoadSegments.FirstOrDefault(c => c.Position == nextPosition);
        }

        /// <summary>
        /// Finds a neighbour sideways to the given direction, for the player's side of road. With
        /// left-side driving, Up gives x+1, Down gives x-1, Right gives z+1 and anything else gives
        /// z-1. Right-side driving picks the opposite neighbour in each case, so Up from (2, 3)
        /// gives (3, 3) on the left side and (1, 3) on the right.
        /// </summary>
        public RoadSegment GetRoadSegmentWithOnComingTraffic(Direction direction)
        {
            Vector3 nextPosition;

            if (Player.Current.SideOfRoad == SideOfRoad.Left)
            {
                if (direction == Direction.Up)
                {
                    nextPosition = new Vector3(Position.x + 1, Position.y, Position.z);
                }
                else if (direction == Direction.Down)
                {
                    nextPosition = new Vector3(Position.x - 1, Position.y, Position.z);
                }
                else if (direction == Direction.Right)
                {
                    nextPosition = new Vector3(Position.x, Position.y, Position.z + 1);
                }
                else
                {
                    nextPosition = new Vector3(Position.x, Position.y, Position.z - 1);
                }
            }
            else
            {
                if (direction == Direction.Up)
                {
                    nextPosition = new Vector3(Position.x - 1, Position.y, Position.z);
                }
                else if (direction == Direction.Down)
                {
                    nextPosition = new Vector3(Position.x + 1, Position.y, Position.z);
                }
                else if (direction == Direction.Right)
                {
                    nextPosition = new Vector3(Position.x, Position.y, Position.z - 1);
                }
                else
                {
                    nextPosition = new Vector3(Position.x, Position.y, Position.z + 1);
                }
            }

            return RoadManager.RoadSegments.FirstOrDefault(c => c.Position == nextPosition);
        }

        public bool IsStartingSegment { get; set; }

        public bool IsDestinationSegment { get; set; }

        /// <summary>
        /// Straight roads and other tiles without traffic flow always admit the car. A T-junction
        /// checks conflicting cars on this tile and its neighbours, and returns false if any are
        /// found. Other flow segments admit only cars travelling in the current flow direction
        /// while the state is Flowing.
        /// </summary>
        public bool CanCarEnter(Car carToMove)
        {
            if (RoadSegmentType == RoadSegmentType.TJunction)
            {
                // If the car's planned turn isn't one of this junction's flow directions, the car
                // is told to set its turn again before anything below reads
                // DirectionCarWillBeTurning.
                if (!GetTrafficFlowDirections().ToArray().Contains(carToMove.DirectionCarWillBeTurning))
                {
                    carToMove.SetNextTurnDirection();
                }

                var carsBlocking = new List<Car>();

                // Going straight through, the car is blocked only by cars already on this tile
                // that report a colliding path with it.
                if (carToMove.Direction == carToMove.DirectionCarWillBeTurning)
                {
                    carsBlocking = Cars.Where(c => c.IsCarOnCollidingPath(carToMove)).ToList();
                    return !carsBlocking.Any();
                }

                // A safe turn is free when the car's direction has right of way. Without right of
                // way, it waits for cars here heading to the same exit and for cars on the
                // sideways neighbour that are turning the same way.
                if (carToMove.IsNextTurnSafe)
                {
                    if (!DirectionHasRightOfWay(carToMove.Direction))
                    {
                        carsBlocking.AddRange(Cars.Where(c => c.DestinationDirection == carToMove.DirectionCarWillBeTurning));
                        var oncomingTrafficSegment = GetRoadSegmentWithOnComingTraffic(carToMove.Direction);
                        carsBlocking.AddRange(oncomingTrafficSegment.Cars.Where(c => c.DirectionCarWillBeTurning == carToMove.DirectionCarWillBeTurning));
                    }
                }
                else
                {
                    // Overtaking cars enter an unsafe turn without any blocking checks.
                    if (carToMove.IsOvertaking)
                    {
                        return true;
                    }

                    // check other cars 
                    carsBlocking.AddRange(Cars.Where(c =>
                        !c.IsCurrentTurnSafe
                        && !c.IsCarComingFromSameStartingDirection(carToMove)
                        && DirectionHasRightOfWay(c.DirectionEnteringSegment)));

                    // look opposite
                    var destinationSegment = GetNextSegment(carToMove.Direction);
                    if (destinationSegment != null)
                    {
                        carsBlocking.AddRange(destinationSegment.Cars.Where(c => c.IsCarComingFromOppositeDirection(carToMove)));
                    }

                    // if we don't have right of way look for adjacement direction cars
                    if (!DirectionHasRightOfWay(carToMove.Direction))
                    {
                        // check side opposite direction segments that have right of way
                        foreach (var adjacentDirection in GetAdjacentDirections(carToMove.Direction))
                        {
                            var adjacementDestinationSegment = GetNextSegment(adjacentDirection);
                            if (adjacementDestinationSegment != null)
                            {
                                // Blocks on cars in each perpendicular neighbour that aren't about
                                // to make a safe turn and whose Direction is the reverse of the
                                // step to that neighbour. Such a car points back toward this tile,
                                // and it must also hold right of way. For a car moving Down, the
                                // Left neighbour's cars moving Right are checked.
                                carsBlocking.AddRange(adjacementDestinationSegment.Cars.Where(
                                    c => (
                                        !c.IsNextTurnSafe
                                        && c.Direction == GetOpositeDirection(adjacentDirection)
                                        && DirectionHasRightOfWay(c.Direction))));
                            }
                        }
                    }
                }

                return !carsBlocking.Any();
            }

            // For tiles without traffic flow, the short-circuit on !HasTrafficFlow admits the car
            // without reading the flow state.
            return !HasTrafficFlow || (carToMove.Direction == this.TrafficFlowDirection && this.TrafficFlowState == TrafficFlowState.Flowing);
            
        }

        /// <summary>
        /// Right of way means the direction is listed by GetCurrentFlowDirections. For
        /// TJunctionDown that is Left and Right, but not Down.
        /// </summary>
        private bool DirectionHasRightOfWay(Direction direction)
        {
            return this.GetCurrentFlowDirections().Contains(direction);
        }

        /// <summary>
        /// Advances to the next flow direction, wrapping to the start. With three directions, index
        /// 2 goes back to 0. The flow timer restarts before the state returns to Flowing.
        /// </summary>
        private void PauseTimerComplete()
        {
            if (m_TrafficDirectionIndex != m_PossibleFlowDirections.Count() - 1)
            {
                m_TrafficDirectionIndex++;
            }
            else
            {
                m_TrafficDirectionIndex = 0;
            }

            this.TrafficFlowDirection = m_PossibleFlowDirections.ElementAt(m_TrafficDirectionIndex);
            m_TrafficFlowTimer.Begin();
            this.TrafficFlowState = TrafficFlowState.Flowing;
        }

        /// <summary>
        /// The end of the flow phase pauses traffic and starts the 3 s pause timer, whose callback
        /// picks the next direction.
        /// </summary>
        private void TrafficTimerComplete()
        {
            this.TrafficFlowState = TrafficFlowState.Paused;
            m_PauseTimer.Begin();
        }

        public List<Car> Cars { get; set; }

        /// <summary>
        /// Always at y = 0 and built from the stored coordinates, so moving the model does not
        /// change it.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return new Vector3(m_XPosition, 0, m_ZPostion);
            }
        }

        /// <summary>
        /// Lists each existing neighbour in the order Up, Down, Left, Right, leaving out the one
        /// that would reverse currentDirection. For example, a car heading Down never gets Up.
        /// Direction.None excludes nothing, and a tile with no neighbours yields an empty list.
        /// </summary>
        public List<CourseInformation> GetPossibleDirections(Direction currentDirection, bool isOvertaking)
        {
            var directions = new List<CourseInformation>();

            // These searches compare the stored float coordinates with exact ==, unlike the
            // tolerant Vector3 == in GetNextSegment.
            var up = RoadManager.RoadSegments.FirstOrDefault(c => c.m_ZPostion == m_ZPostion + 1 && c.m_XPosition == m_XPosition);
            if (up != null && currentDirection != Direction.Down)
            {
                var courseInformation = new CourseInformation(currentDirection, Direction.Up, up, this, isOvertaking);
                directions.Add(courseInformation);
            }

            var down = RoadManager.RoadSegments.FirstOrDefault(c => c.m_ZPostion == m_ZPostion - 1 && c.m_XPosition == m_XPosition);
            if (down != null && currentDirection != Direction.Up)
            {
                var courseInformation = new CourseInformation(currentDirection, Direction.Down, down, this, isOvertaking);
                directions.Add(courseInformation);
            }

            var left = RoadManager.RoadSegments.FirstOrDefault(c => c.m_ZPostion == m_ZPostion && c.m_XPosition == m_XPosition - 1);
            if (left != null && currentDirection != Direction.Right)
            {
                var courseInformation = new CourseInformation(currentDirection, Direction.Left, left, this, isOvertaking);
                directions.Add(courseInformation);
            }

            var right = RoadManager.RoadSegments.FirstOrDefault(c => c.m_ZPostion == m_ZPostion && c.m_XPosition == m_XPosition + 1);
            if (right != null && currentDirection != Direction.Left)
            {
                var courseInformation = new CourseInformation(currentDirection, Direction.Right, right, this, isOvertaking);
                directions.Add(courseInformation);
            }

            return directions;
        }

        public void SetColour(Color color)
        {
            if (this.Renderer != null)
            {
                this.Renderer.material.color = color;
            }
        }

        /// <summary>
        /// Despite the name, this swaps the main texture, and only on traffic-flow segments. At
        /// most one direction block can match, since TrafficFlowDirection has a single value.
        /// </summary>
        public void SetColour()
        {
            if (HasTrafficFlow)
            {

                if (TrafficFlowDirection == Direction.Down)
                {
                    if (Player.Current.SideOfRoad == SideOfRoad.Left)
                    {
                        if (DownLeftHandDrive != null)
                        {
                            Renderer.material.mainTexture = DownLeftHandDrive;
                        }
                    }
                    else
                    {
                        if (DownRightHandDrive != null)
                        {
                            Renderer.material.mainTexture = DownRightHandDrive;
                        }
                    }
                }

                if (TrafficFlowDirection == Direction.Left)
                {
                    if (Player.Current.SideOfRoad == SideOfRoad.Left)
                    {
                        if (LeftLeftHandDrive != null)
                        {
                            Renderer.material.mainTexture = LeftLeftHandDrive;
                        }
                    }
                    else
                    {
                        if (LeftRightHandDrive != null)
                        {
                            Renderer.material.mainTexture = LeftRightHandDrive;
                        }
                    }
                }

                if (TrafficFlowDirection == Direction.Right)
                {
                    if (Player.Current.SideOfRoad == SideOfRoad.Left)
                    {
                        if (RightLeftHandDrive != null)
                        {
                            Renderer.material.mainTexture = RightLeftHandDrive;
                        }
                    }
                    else
                    {
                        if (RightRightHandDrive != null)
                        {
                            Renderer.material.mainTexture = RightRightHandDrive;
                        }
                    }
                }

                if (TrafficFlowDirection == Direction.Up)
                {
                    if (Player.Current.SideOfRoad == SideOfRoad.Left)
                    {
                        if (UpLeftHandDrive != null)
                        {
                            Renderer.material.mainTexture = UpLeftHandDrive;
                        }
                    }
                    else
                    {
                        if (UpRightHandDrive != null)
                        {
                            Renderer.material.mainTexture = UpRightHandDrive;
                        }
                    }
                }

            // Checked after the direction textures, so a Paused segment always shows its starting
            // texture whatever direction texture was just set.
            if (this.TrafficFlowState == TrafficFlowState.Paused)
                {
                    this.Renderer.material.mainTexture = this.m_StartingTexture;
                }
            }
            
        }

        /// <summary>
        /// Restores the captured colour and zeroes the emission, undoing Highlight on the same
        /// first material.
        /// </summary>
        public void ResetColour()
        {
            Material material = this.Renderer.materials[0];
            material.color = this.m_StartingColor;
            material.SetColor("_EmissionColor", Color.white * 0.0f);
        }

        /// <summary>
        /// Tints the first material cyan and adds a faint white emission. ResetColour undoes both
        /// changes.
        /// </summary>
        public void Highlight()
        {
            Material material = this.Renderer.materials[0];
            material.color = Color.cyan;
            material.SetColor("_EmissionColor", Color.white * 0.1f);
        }

        /// <summary>
        /// Only crossroads create the two timers in InitilizeRoadSegment, so the type check also
        /// keeps other segments from calling Update on null timers.
        /// </summary>
        public void Update()
        {
            if (this.RoadSegmentType == RoadSegmentType.CrossRoads)
            {
                this.m_PauseTimer.Update();
                this.m_TrafficFlowTimer.Update();
            }
        }

        /// <summary>
        /// Get Directions stations can stand allowed to start from
        /// </summary>
        public virtual IEnumerable<Direction> GetStartingDirections()
        {
            // With no override, IsNextToJunction calls ToArray on this null result and throws.
            return null;
        }

        /// <summary>
        /// All other options other than turning around
        /// </summary>
        public virtual IEnumerable<Direction> GetTrafficFlowDirections()
        {
            // Crossroads setup in InitilizeRoadSegment and the T-junction branch of CanCarEnter
            // both read this, so those types need an override.
            return null;
        }

        public virtual bool HasTrafficFlow
        {
            get
            {
                return false;
            }
        }

        public virtual RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.None;
            }
        }

        public virtual IEnumerable<Direction> GetCurrentFlowDirections()
        {
            // Yields only None, so DirectionHasRightOfWay is false for every real direction on a
            // segment that doesn't override this.
            yield return Direction.None;
        }

        /// <summary>
        /// Any value other than Left maps to Left.
        /// </summary>
        public static SideOfRoad GetOpositeSideOfRoad(SideOfRoad sideOfRoad)
        {
            if (sideOfRoad == SideOfRoad.Left)
            {
                return SideOfRoad.Right;
            }

            return SideOfRoad.Left;
        }

        /// <summary>
        /// Reverses a direction. Any value other than Up, Down or Left, including None, gives Left.
        /// </summary>
        public static Direction GetOpositeDirection(Direction direction)
        {
            if (direction == Direction.Up)
            {
                return Direction.Down;
            }

            if (direction == Direction.Down)
            {
                return Direction.Up;
            }

            if (direction == Direction.Left)
            {
                return Direction.Right;
            }

            return Direction.Left;
        }

        /// <summary>
        /// Returns the two perpendicular directions. Left, Right and any other value all give Up
        /// and Down.
        /// </summary>
        public IEnumerable<Direction> GetAdjacentDirections(Direction direction)
        {
            var list = new List<Direction>();

            if (direction == Direction.Up || direction == Direction.Down)
            {
                list.Add(Direction.Left);
                list.Add(Direction.Right);
                return list;
            }

            list.Add(Direction.Up);
            list.Add(Direction.Down);
            return list;
        }

        /// <summary>
        /// Gives the quarter turn to the kerb side for the player's side of road: anticlockwise
        /// when driving on the left (Up→Left) and clockwise when driving on the right (Up→Right).
        /// None gives None.
        /// </summary>
        public Direction GetSafeTurnDirection(Direction direction)
        {
            if (Player.Current.SideOfRoad == SideOfRoad.Left)
            {
                if (direction == Direction.Up)
                {
                    return Direction.Left;
                }

                if (direction == Direction.Left)
                {
                    return Direction.Down;
                }

                if (direction == Direction.Down)
                {
                    return Direction.Right;
                }

                if (direction == Direction.Right)
                {
                    return Direction.Up;
                }
            }
            else
            {
                if (direction == Direction.Up)
                {
                    return Direction.Right;
                }

                if (direction == Direction.Left)
                {
                    return Direction.Up;
                }

                if (direction == Direction.Down)
                {
                    return Direction.Left;
                }

                if (direction == Direction.Right)
                {
                    return Direction.Down;
                }
            }

            return Direction.None;
        }

        public bool IsCrossing { get; set; }

        /// <summary>
        /// Get Stating Direction based on which side of road the person accessed the segment from
        /// This can be overwritten in child classes for different road segments
        /// </summary>
        public virtual Direction GetStartingDirectionBasedOnSideOfRoad(SideOfRoad stationAccessSideOfRoad)
        {
            return Direction.None;
        }

        /// <summary>
        /// Offsets the car 0.4 from the tile centre toward the lane for its direction of travel. It
        /// uses the opposite lane when the selected car is overtaking.
        /// </summary>
        public virtual Vector3 GetPlayerPositionBaseOnDirection(Direction direction)
        {
            var sideOfRoad = Player.Current.SideOfRoad;

            if (RoadManager.SelectedCar != null && RoadManager.SelectedCar.IsOvertaking)
            {
                sideOfRoad = GetOpositeSideOfRoad(sideOfRoad);
            }

            switch (direction)
            {
                case Direction.Up:
                    if (sideOfRoad == SideOfRoad.Left)
                    {
                        // For example, driving on the left and heading Up at (2, 0, 3) gives (1.6,
                        // 0, 3). Any other direction, such as None, returns the centre.
                        return this.Position - new Vector3(0.4f, 0f, 0f);
                    }
                    return this.Position + new Vector3(0.4f, 0f, 0f);

                case Direction.Down:
                    if (sideOfRoad == SideOfRoad.Left)
                    {
                        return this.Position + new Vector3(0.4f, 0f, 0f);
                    }
                    return this.Position - new Vector3(0.4f, 0f, 0f);

                case Direction.Left:
                    if (sideOfRoad == SideOfRoad.Left)
                    {
                        return this.Position - new Vector3(0f, 0f, 0.4f);
                    }
                    return this.Position + new Vector3(0f, 0f, 0.4f);

                case Direction.Right:
                    if (sideOfRoad == SideOfRoad.Left)
                    {
                        return this.Position + new Vector3(0f, 0f, 0.4f);
                    }
                    return this.Position - new Vector3(0f, 0f, 0.4f);
                default:
                    return this.Position;
            }
        }

        /// <summary>
        /// True when any neighbour in one of this tile's starting directions has traffic flow. The
        /// loop checks every direction even after a match.
        /// </summary>
        public bool IsNextToJunction()
        {
            var result = false;
            var directions = GetStartingDirections().ToArray();

            for (int i = 0; i < directions.Length; i++)
            {
                var direction = directions.ElementAt(i);
                var nextSegment = GetNextSegment(direction);
                if (nextSegment != null && nextSegment.HasTrafficFlow)
                {
                    result = true;
                }
            }

            return result;
        }
     
        /// <summary>
        /// Finds the neighbour one unit away with exact float comparison, skipping null entries.
        /// Any direction other than the four gives no match, and newDirection is then None.
        /// </summary>
        public RoadSegment GetNextRoadSegment(Direction direction, out Direction newDirection)
        {
            RoadSegment segment = null;  

            if (direction == Direction.Up)
            {
                segment = RoadManager.RoadSegments.FirstOrDefault(r => r!= null && r.Position.x == this.Position.x && r.Position.z == this.Position.z + 1);
            }

            if (direction == Direction.Down)
            {
                segment = RoadManager.RoadSegments.FirstOrDefault(r => r != null && r.Position.x == this.Position.x && r.Position.z == this.Position.z - 1);
            }

            if (direction == Direction.Left)
            {
                segment = RoadManager.RoadSegments.FirstOrDefault(r => r != null && r.Position.x == this.Position.x - 1 && r.Position.z == this.Position.z);
            }

            if (direction == Direction.Right)
            {
                segment = RoadManager.RoadSegments.FirstOrDefault(r => r != null && r.Position.x == this.Position.x + 1 && r.Position.z == this.Position.z);
            }

            if (segment == null)
            {
                newDirection = Direction.None;
                return null;
            }

            // The neighbour decides which way a car leaves it. The base version passes the entry
            // direction through unchanged.
            newDirection = segment.GetFinishingDirection(direction);

            return segment;
        }

        public virtual Direction GetFinishingDirection(Direction startingDirection)
        {
            return startingDirection;
        }




        /// <summary>
        /// Assigned only in InitilizeRoadSegment from the model's Renderer component.
        /// </summary>
        protected Renderer Renderer;
    }

    public class StraightRoadAcross : RoadSegment
    {      
        /// <summary>
        /// The shared straight prefab is turned 90 degrees about z so that it runs along x,
        /// matching the Left and Right starting directions.
        /// </summary>
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("StraightRoadPrefab");
            road.transform.Rotate(0, 0, 90);
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Left;
            yield return Direction.Right;
        }      
        /// <summary>
        /// The base direction is Left when the player drives on the left and Right otherwise, and
        /// it is reversed when the station is reached from the right side. With right-side driving
        /// and a right-side station, the result is Left.
        /// </summary>
        public override Direction GetStartingDirectionBasedOnSideOfRoad(SideOfRoad stationAccessSideOfRoad)
        {
            Direction direction;
            if (Player.Current.SideOfRoad == SideOfRoad.Left)
            {
                direction = Direction.Left;
            }
            else
            {
                direction = Direction.Right;
            }

            if (stationAccessSideOfRoad == SideOfRoad.Left)
            {
                return direction;
            }

            return GetOpositeDirection(direction);
        }

        public override RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.Straight;
            }
        }
    }

    public class StraightRoadUp : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("StraightRoadPrefab");
            // A zero rotation leaves the prefab in its default orientation, which runs along z.
            road.transform.Rotate(0, 0, 0);
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Up;
            yield return Direction.Down;           
        }

        public override Direction GetStartingDirectionBasedOnSideOfRoad(SideOfRoad stationAccessSideOfRoad)
        {
            Direction direction;
            if (Player.Current.SideOfRoad == SideOfRoad.Left)
            {
                direction = Direction.Up;
            }
            else
            {
                direction = Direction.Down;
            }

            if (stationAccessSideOfRoad == SideOfRoad.Left)
            {
                return direction;
            }

            return GetOpositeDirection(direction);
        }

        public override RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.Straight;
            }
        }
    }

    public class TJunctionDown : RoadSegment
    {
        public override void Initilize(float xPosition, float zPosition)
        {
            var road = ObjectPool.GetObject("TJunctionPrefab");
            road.transform.Rotate(0, 0, 90);
            InitilizeRoadSegment(road, xPosition, zPosition);
        }

        public override IEnumerable<Direction> GetStartingDirections()
        {
            yield return Direction.Down;
            yield return Direction.Left;
            yield return Direction.Right;
        }

        /// <summary>
        /// Every way except Up. CanCarEnter makes a car re-pick any turn not in this list.
        /// </summary>
        public override IEnumerable<Direction> GetTrafficFlowDirections()
        {
            yield return Direction.Down;
            yield return Direction.Left;
            yield return Direction.Right;
        }

        public override bool HasTrafficFlow
        {
            get
            {
                return true;
            }
        }

        public override RoadSegmentType RoadSegmentType
        {
            get
            {
                return RoadSegmentType.TJunction;
            }
        }

        public override IEnumerable<Direction> GetCurrentFlowDirections()
        {
            yield return Direction.Left;
            yield return Direction.Right;          
        }
        
    }
}
