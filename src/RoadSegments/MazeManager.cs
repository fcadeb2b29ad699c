/*
 * Turns a grid of one-character strings into the level: each cell, indexed [row, column], becomes
 * a road segment, a building, vegetation or a floor tile at x = start.x + column, z = start.y +
 * row. InitilaizeMaze stores the grid and resets the tracking lists, then ReadMaze walks every
 * cell and dispatches on its character. After the walk, each real road segment is handed the full
 * list of segments. Placement helpers read the four neighbouring cells to choose road shapes,
 * rotations and which cell of a multi-cell building spawns the model. Everything spawned is
 * recorded in Buildings, SceneryObjects or DemoRoads so CleanUp can release it.
 */
using Assets.Levels.SceneScripts;
using Assets.Utilities;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Assets.RoadSegments
{
	public class MazeManager : ScriptableObject
	{
		/// <summary>
		/// Layout being read; the first index is the row (world z) and the second the column (world
		/// x). Every neighbour lookup reads it, so InitilaizeMaze must set it before any of them
		/// run.
		/// </summary>
		private string[,] m_Maze;

		private const string Road = " "; // space symbolises the Road
		private const string Shop = "S";
		private const string WeddingCake = "W";
		private const string SkyScraper = "T";
		private const string House = "H";
		private const string MediumHouse = "M";
		private const string CoffeShop = "C";
		private const string OldBuilding = "O";
		private const string LshapeBuilding = "L";
		private const string ShopHouse = "K";
		private const string SmallSkyScraper = "P";
		private const string LastBuilding = "Z";
		private const string ElectricityBuilding = "E";
		private const string WideBuildingTwo = "D";
		private const string Ground = "G";
		private const string PetrolStation = "V";
		private const string CarPark = "A";
		/// <summary>
		/// Cells that become demo roads in DemoRoads rather than part of the returned road network.
		/// </summary>
		private const string FakeRoad = "F";
		private const string Jungle = "J";
		private const string Bar = "B";
		private const string Industrial = "I";
		private const string ThreeWideShop = "3";
		/// <summary>
		/// Counts as a connection for both real and fake roads; its own cell is built as a real
		/// road with SetUpTollRoad applied.
		/// </summary>
		private const string TollRoad = "X";
		/// <summary>
		/// Pooled marker fetched on the first SetDestinationPosition call and moved on later calls.
		/// </summary>
		private GameObject m_DestinationGameObject;
		/// <summary>
		/// Segments built from FakeRoad cells, kept apart from the returned network and released by
		/// CleanUp.
		/// </summary>
		public List<RoadSegment> DemoRoads;
		/// <summary>
		/// Offsets every cell: cell [h, l] lands at x = x + l, z = y + h. Rebuilding from
		/// RoadManager positions does not use it.
		/// </summary>
		private Vector2 m_StartingPosition; // Upper left corner of the board is a positional value 0,0

		public List<ModelBase> Buildings { get; set; }
		/// <summary>
		/// Filled at the end of ReadMaze with the Buildings whose CouldCollideWithCamera is set; in
		/// this class only four-square buildings set it.
		/// </summary>
		public List<ModelBase> TallBuildings { get; set; }
		public List<GameObject> SceneryObjects { get; set; }

		/// <summary>
		/// Releases what the last maze created: buildings and demo roads get their own CleanUp,
		/// while scenery and the destination marker are destroyed. The lists keep their entries,
		/// and segments returned by InitilaizeMaze are not touched here.
		/// </summary>
		public void CleanUp()
		{
			if (Buildings != null)
			{
				for (int i = 0; i < Buildings.Count; i++)
				{
					Buildings[i].CleanUp();
				}
			}

			if (m_DestinationGameObject != null)
			{
				Destroy(m_DestinationGameObject);
			}

			if(SceneryObjects != null)
			{
				for (int i = 0; i < SceneryObjects.Count; i++)
				{
					Destroy(SceneryObjects[i]);
				}
			}

			if (DemoRoads != null)
			{
				for (int i = 0; i < DemoRoads.Count; i++)
				{
					DemoRoads[i].CleanUp();
				}
			}
		}

		/// <summary>
		/// Candidates for a Jungle cell; SetUpVegitation picks one at random.
		/// </summary>
		private IEnumerable<string> GetPlantPrefabNames()
		{
			yield return "AlderPrefab";
			yield return "SycamorePrefab";
			yield return "ScotsPineAPrefab";
		}

		/// <summary>
		/// Neighbour lookups return the cell in the given direction, or "~" past the grid edge. "~"
		/// matches no layout character, so an edge reads as neither road nor building. Below means
		/// row h + 1, one step further along world z.
		/// </summary>
		private string GetSectionBelow(int h, int l)
		{
			if (h + 1 == m_Maze.GetLength(0))
			{
				return "~";
			}
			else
			{
				return m_Maze[h + 1, l];
			}
		}

		/// <summary>
		/// Above means row h - 1, one step back along world z; row 0 has "~" above it.
		/// </summary>
		private string GetSectionAbove(int h, int l)
		{
			if (h - 1 < 0)
			{
				return "~";

			}
			else
			{
				return m_Maze[h - 1, l];
			}
		}

		private string GetSectionToRight(int h, int l)
		{
			if (l + 1 == m_Maze.GetLength(1))
			{
				return "~";
			}
			else
			{
				return m_Maze[h, l + 1];
			}
		}

		private string GetSectionToLeft(int h, int l)
		{
			if (l - 1 < 0)
			{
				return "~";
			}
			else
			{
				return m_Maze[h, l - 1];
			}
		}

		/// <summary>
		/// Replaces the stored layout and starts fresh tracking lists, then builds the level and
		/// returns the real road segments. The old lists are dropped, so CleanUp must run first if
		/// objects from a previous maze are to be released. The default starting position is (0,
		/// 0).
		/// </summary>
		public IEnumerable<RoadSegment> InitilaizeMaze(string[,] mazeLayout, RoadArea roadArea, Vector2 startingPosition = new Vector2())
		{
			m_Maze = mazeLayout;
			m_StartingPosition = startingPosition;
			DemoRoads = new List<RoadSegment>();
			Buildings = new List<ModelBase>();
			SceneryObjects = new List<GameObject>();
			TallBuildings = new List<ModelBase>();

		    return ReadMaze(roadArea);

		}

		/// <summary>
		/// Takes a pooled marker only while the field is null, so repeated calls move the same
		/// object.
		/// </summary>
		public void SetDestinationPosition(Vector3 position)
		{
			if(m_DestinationGameObject == null)
			{
				m_DestinationGameObject = ObjectPool.GetObject("DestinationRoadSegment");
			}

			m_DestinationGameObject.transform.position = position;
		}

		/// <summary>
		/// Builds every cell and returns the real road network. Each branch ends in continue, so a
		/// cell gets at most one placement, and characters matching no constant are skipped.
		/// Neighbour tests read the layout, not what has been built, so placements and rotations do
		/// not depend on the visiting order.
		/// </summary>
		private IEnumerable<RoadSegment> ReadMaze(RoadArea roadArea)
		{
			var roadSegments = new List<RoadSegment>();

			// The outer loop runs over columns from the last down to 0 and the inner loop over
			// rows from the last down to 0, so the first cell read is [last row, last column].
			var length = m_Maze.GetLength(0);
			// Start from the last row - bottom left of the grid
			for (int l = m_Maze.GetLength(1) - 1; l >= 0; l--)
			{
				for (int h = length - 1; h >= 0; h--)
				{
					var character = m_Maze[h, l];
					if(character == ThreeWideShop)
					{
						SetupThreeWideBuilding(h, l, ThreeWideShop, "3WideShopPrefab"); 
						continue;
					}

					if(character == Industrial)
					{
						SetupTwoWideBuilding(h, l, Industrial, "WorkshopPrefab");
						continue;
					}

					if (character == Bar)
					{
						SetupTwoWideBuilding(h, l, Bar, "BarPrefab");
						continue;
					}
					if (character == Jungle)
					{
						SetUpVegitation(h, l);
						continue;
					}

					if(character == PetrolStation)
					{
						SetupSingleBuilding(h, l, "PetrolStationPrefab");
						continue;
					}
					if (character == CarPark)
					{
						SetupTwoWideBuilding(h, l, CarPark, "CarParkPrefab");
						continue;
					}
					if (character == Ground)
					{
						AddFloorSection(new Vector3(m_StartingPosition.x + l, 0, m_StartingPosition.y + h));
						continue;
					}

					if (character == WeddingCake)
					{
						SetupSingleBuilding(h, l, "WeddingCakePrefb");
						continue;
					}
					if(character == Shop)
					{
						SetupTwoWideBuilding(h, l, Shop, "WideShopPrefab");
						continue;
					}

					if(character == LastBuilding)
					{
						SetupTwoWideBuilding(h, l, LastBuilding, "LastBuildingPrefab");
						continue;
					}
					if(character == House)
					{
						SetupSingleBuilding(h, l, "SmallHousePrefab");
						continue;
					}

					if (character == MediumHouse)
					{
						SetupSingleBuilding(h, l, "MediumHouse");
						continue;
					}

					if (character == CoffeShop)
					{
						SetupSingleBuilding(h, l, "CoffeShopPrefab");
						continue;
					}

					if (character == OldBuilding)
					{
						SetupTwoWideBuilding(h, l, OldBuilding, "OldBuildingPrefab");
						continue;
					}

					if (character == WideBuildingTwo)
					{
						SetupTwoWideBuilding(h, l, WideBuildingTwo, "WideShop2Prefab");
						continue;
					}

					if (character == ElectricityBuilding)
					{
						SetupTwoWideBuilding(h, l, ElectricityBuilding, "ElectricityBuildingPrefab");
						continue;

					}
					if (character == ShopHouse)
					{
						SetupSingleBuilding(h, l, "ShopHousePrefab");
						continue;
					}
					// Every L cell gets a floor, but a model is spawned only at a corner cell. The
					// four neighbour patterns below exclude each other, so a cell spawns at most
					// one model. A cell with a single L neighbour gets only its floor.
					if (character == LshapeBuilding)
					{
						var below = GetSectionBelow(h, l);
						var left = GetSectionToLeft(h, l);
						var above = GetSectionAbove(h, l); 
						var right = GetSectionToRight(h, l);
						float x = m_StartingPosition.x + l;
						float z = m_StartingPosition.y + h; // z axis in unity is identical to h

						AddFloorSection(new Vector3(x, 0, z));

						// Neighbours left and below: turned 180 degrees and placed at x - 0.4, z +
						// 0.5. For example, column 3, row 2 with start (0, 0) puts the model at
						// (2.6, y, 2.5).
						if (left == LshapeBuilding && below == LshapeBuilding)
						{
							var gameObject = ObjectPool.GetObject("LShapeBuildingPrefab");
							// Half the rendered height, so a model centred on its pivot rests on y
							// = 0.
							var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;
							x -= 0.4f;
							z += 0.5f;
							gameObject.transform.Rotate(0f, 180, 0f);
							gameObject.transform.position = new Vector3(x, yAxis, z);
							var model = CreateInstance<ModelBase>();
							model.SetModel(gameObject);
							Buildings.Add(model);
						}
						// Neighbours above and right only: no turn, placed at x + 0.4, z - 0.5.
						if (above == LshapeBuilding && right == LshapeBuilding && left != LshapeBuilding && below != LshapeBuilding)
						{
							var gameObject = ObjectPool.GetObject("LShapeBuildingPrefab");
							var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;
							x += 0.4f;
							z -= 0.5f;
							gameObject.transform.position = new Vector3(x, yAxis, z);
							var model = CreateInstance<ModelBase>();
							model.SetModel(gameObject);
							Buildings.Add(model);
						}
						// Neighbours above and left only: turned 90 degrees, placed at x - 0.5, z
						// - 0.4.
						if (above == LshapeBuilding && left == LshapeBuilding && right != LshapeBuilding && below != LshapeBuilding)
						{
							var gameObject = ObjectPool.GetObject("LShapeBuildingPrefab");
							var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;
							gameObject.transform.Rotate(0, 90, 0);
							x -= 0.5f;
							z -= 0.4f;
							gameObject.transform.position = new Vector3(x, yAxis, z);
							var model = CreateInstance<ModelBase>();
							model.SetModel(gameObject);
							Buildings.Add(model);
						}
						// Neighbours below and right only: turned 270 degrees, placed at x + 0.5,
						// z + 0.4.
						if (below == LshapeBuilding && right == LshapeBuilding && above != LshapeBuilding && left != LshapeBuilding)
						{
							var gameObject = ObjectPool.GetObject("LShapeBuildingPrefab");
							var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;
							gameObject.transform.Rotate(0, 270, 0);
							x += 0.5f;
							z += 0.4f;
							gameObject.transform.position = new Vector3(x, yAxis, z);
							var model = CreateInstance<ModelBase>();
							model.SetModel(gameObject);
							Buildings.Add(model);
						}
						continue;
					}

					if (character == SkyScraper)
					{
						SetupFourSquareBuilding(h, l, SkyScraper, "SkyScraperPrefab");
						continue;
					}

					if (character == SmallSkyScraper)
					{
						SetupFourSquareBuilding(h, l, SmallSkyScraper, "SmallSkyScraper");
						continue;
					}

					// Real roads treat Road and TollRoad cells as connections and go into the
					// returned list.
					if (character == Road)
					{
						SetupRoad(roadSegments, RoadManager.RoadSegmentsWithTrafficFlow, l, h, new[] { Road, TollRoad }, roadArea);
						continue;
					}
					if(character == TollRoad)
					{
						// Toll cells are built like ordinary roads, then the segment is set up as
						// a toll road.
						var segment = SetupRoad(roadSegments, RoadManager.RoadSegmentsWithTrafficFlow, l, h, new[] { Road, TollRoad }, roadArea);
						segment.SetUpTollRoad();
						continue;
					}
					if (character == FakeRoad)
					{
						// Fake roads connect only to FakeRoad and TollRoad cells. The throwaway
						// list catches junctions, so they are not added to
						// RoadManager.RoadSegmentsWithTrafficFlow.
						SetupRoad(DemoRoads, new List<RoadSegment>(), l, h, new[] { FakeRoad, TollRoad }, roadArea);
						continue;
					}

				}
			}

			// Runs after the walk so that each segment is handed the complete network.
			for (int i = 0; i < roadSegments.Count(); i++)
			{
				roadSegments.ElementAt(i).SetMazeSgement(roadSegments);
			}

			TallBuildings.AddRange(Buildings.Where(c => c.CouldCollideWithCamera));
			return roadSegments;
		}

		/// <summary>
		/// Builds a replacement segment at each joining segment's position, using neighbours from
		/// RoadManager.RoadSegments. The old segment is then removed from the lists it was tracked
		/// in and cleaned up. Null entries are skipped.
		/// </summary>
		public void RecalcuateJoiningRoadSegments(IEnumerable<RoadSegment> joiningSegments)
		{
			foreach (var segment in joiningSegments)
			{
				if (segment != null)
				{
					// The replacement is added to both RoadManager lists before the old segment is
					// removed. The old segment sits at the same position, not at a neighbour, so
					// it does not change the chosen shape. Segments later in the loop see earlier
					// replacements as neighbours. Convert.ToInt32 rounds each coordinate to the
					// nearest whole cell, and the area is always MainCity.
					SetupRoad(RoadManager.RoadSegments, RoadManager.RoadSegmentsWithTrafficFlow, Convert.ToInt32(segment.Position.x), Convert.ToInt32(segment.Position.z), new[] { Road, TollRoad }, RoadArea.MainCity, true);

					// A segment reporting traffic flow is also dropped from
					// RoadSegmentsWithTrafficFlow; in both branches the old segment is removed and
					// cleaned up.
					if (segment.HasTrafficFlow)
					{
						RoadManager.RoadSegmentsWithTrafficFlow.Remove(segment);
						RoadManager.RoadSegments.Remove(segment);
						segment.CleanUp();
					}
					else
					{
						RoadManager.RoadSegments.Remove(segment);
						segment.CleanUp();
					}
				}
			}
		}
		/// <summary>
		/// Chooses the segment type from which of the four neighbours are road, then adds it to
		/// roadSegments, and also to roadSegmentsWithTrafficFlow for crossroads and T-junctions
		/// only. With useRoadSegments set, neighbours are found by exact world position in
		/// RoadManager.RoadSegments, and l and h are used as x and z with no starting offset.
		/// </summary>
		private RoadSegment SetupRoad(List<RoadSegment> roadSegments, List<RoadSegment> roadSegmentsWithTrafficFlow, int l, int h, IEnumerable<string> roadCharacters, RoadArea roadArea, bool useRoadSegments = false)
		{
			bool up;
			bool down;
			bool left;
			bool right;
			float x;
			float z;
			if (!useRoadSegments)
			{
				up = roadCharacters.Contains(GetSectionAbove(h, l));
				down = roadCharacters.Contains(GetSectionBelow(h, l));
				left = roadCharacters.Contains(GetSectionToLeft(h, l));
				right = roadCharacters.Contains(GetSectionToRight(h, l));
				x = m_StartingPosition.x + l;
				z = m_StartingPosition.y + h;
			}
			else
			{
				down = RoadManager.RoadSegments.Any(r => r.Position == new Vector3(l, 0, h + 1));
				up = RoadManager.RoadSegments.Any(r => r.Position == new Vector3(l, 0, h - 1));
				left = RoadManager.RoadSegments.Any(r => r.Position == new Vector3(l - 1, 0, h));
				right = RoadManager.RoadSegments.Any(r => r.Position == new Vector3(l + 1, 0, h));
				x = l;
				z = h;
			}

			/* PositionX = ColumnNumber
			 * PositionZ = rowNumber 
			 */


			if (up && down && left && right)
			{
				var roadSegment = CreateRoadSegment<CrossRoads>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				roadSegmentsWithTrafficFlow.Add(roadSegment);
				return roadSegment;
			}

			if (up && down && !left && !right)
			{
				var roadSegment = CreateRoadSegment<StraightRoadUp>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				return roadSegment;
			}

			if (up && !down && left && !right)
			{
				var roadSegment = CreateRoadSegment<LeftDownTurn>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				return roadSegment;
			}

			if (up && !down && !left && right)
			{
				var roadSegment = CreateRoadSegment<RightDownTurn>(x, z, roadArea);

				roadSegments.Add(roadSegment);
				return roadSegment;
			}

			if (!up && down && left && !right)
			{
				var roadSegment = CreateRoadSegment<LeftUpTurn>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				return roadSegment;
			}
			if (!up && down && !left && right)
			{
				var roadSegment = CreateRoadSegment<RightUpTurn>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				return roadSegment;
			}

			// The checks run in order, so all-four and two-neighbour cases are already gone. This
			// branch means up, down and right; the next ones mean up, left and right, then up,
			// down and left, then down, left and right.
			if (up && down && !left)
			{
				var roadSegment = CreateRoadSegment<TJunctionRight>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				roadSegmentsWithTrafficFlow.Add(roadSegment);
				return roadSegment;
			}

			if (up && !down && left)
			{
				var roadSegment = CreateRoadSegment<TJunctionDown>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				roadSegmentsWithTrafficFlow.Add(roadSegment);
				return roadSegment;
			}

			if (up && down)
			{
				var roadSegment = CreateRoadSegment<TJunctionLeft>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				roadSegmentsWithTrafficFlow.Add(roadSegment);
				return roadSegment;
			}

			if (!up && down && left)
			{
				var roadSegment = CreateRoadSegment<TJunctionUp>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				roadSegmentsWithTrafficFlow.Add(roadSegment);
				return roadSegment;
			}

			// Up alone gives a straight road up. Every remaining case falls through to a straight
			// road across: no road neighbours, a single neighbour left, right or below, or left
			// and right together.
			if (up)
			{
				var roadSegment = CreateRoadSegment<StraightRoadUp>(x, z, roadArea);
				roadSegments.Add(roadSegment);
				return roadSegment;
			}

			var straightRoadAcross = CreateRoadSegment<StraightRoadAcross>(x, z, roadArea);
			roadSegments.Add(straightRoadAcross);
			return straightRoadAcross;
		}

		/// <summary>
		/// Creates the segment as a ScriptableObject, marks it open and sets its area before
		/// Initilize receives the position.
		/// </summary>
		private RoadSegment CreateRoadSegment<T>(float xPosition, float zPosition, RoadArea roadArea) where T : RoadSegment
		{
			var roadSegment = CreateInstance<T>();
			roadSegment.IsOpen = true;
			roadSegment.RoadArea = roadArea;
			roadSegment.Initilize(xPosition, zPosition);

			return roadSegment;
		}

		/// <summary>
		/// Random.Next(3) yields 0 to 2, selecting one of the three plant prefabs. The plant sits
		/// at ground level on its cell and goes into SceneryObjects for CleanUp.
		/// </summary>
		private void SetUpVegitation(int h, int l)
		{
			var prefabNames = GetPlantPrefabNames();
			var gameObject = ObjectPool.GetObject(prefabNames.ElementAt(RoadManager.Random.Next(prefabNames.Count())));
			gameObject.transform.position = new Vector3(m_StartingPosition.x + l, 0, m_StartingPosition.y + h);
			SceneryObjects.Add(gameObject);
		}

		/// <summary>
		/// Places a one-cell model turned toward neighbouring roads. When several neighbours are
		/// roads, the turns add up.
		/// </summary>
		private void SetupSingleBuilding(int h, int l, string prefabName)
		{
			/* PositionX = ColumnNumber
			* PositionZ = rowNumber 
			*/
			var above = GetSectionAbove(h, l);
			var below = GetSectionBelow(h, l);
			var left = GetSectionToLeft(h, l);
			var right = GetSectionToRight(h, l);

			GameObject gameObject = ObjectPool.GetObject(prefabName);
			LevelManager.SetGameObjectUnderRoot(gameObject);

			float yAxis;

			if (prefabName == "GrassSectionPrefab")
			{
				yAxis = 0;
			}
			else
			{
				yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;
			}


			var x = m_StartingPosition.x + l;
			var z = m_StartingPosition.y + h; // z axis in unity is identical to h
			// MediumHouse also passes through the generic branch below, so the z turns here add to
			// those.
			if (prefabName == "MediumHouse")
			{
				if(left == Road)
				{
					gameObject.transform.Rotate(0, 0, 90);
				}

				if(below == Road)
				{
					gameObject.transform.Rotate(0, 0, 90);
				}

				if(above == Road)
				{
					gameObject.transform.Rotate(0, 0, -90);
				}

				if(right == Road)
				{
					gameObject.transform.Rotate(0, 0, 90);
				}
			}

			// These four models turn about y, and only Road cells count: left gives 180, below
			// -90, above 90 and right none. With roads left and above, the model ends at 270.
			if (prefabName == "ShopHousePrefab" || prefabName == "WeddingCakePrefb" || prefabName == "CoffeShopPrefab" || prefabName == "PetrolStationPrefab")
			{
				if (left == Road)
				{
					gameObject.transform.Rotate(0, 180, 0);
				}

				if (below == Road)
				{
					gameObject.transform.Rotate(0, -90, 0);
				}

				if (above == Road)
				{
					gameObject.transform.Rotate(0, 90, 0);
				}
			}
			else if(prefabName != "GrassSectionPrefab")
			{
				// Other models turn about z, and Road or FakeRoad both count. When there is no
				// road above, an extra 180 is added. A road only to the left gives 180 + 180 =
				// 360, the unturned model; a road only below gives -90 + 180 = 90.
				if(left == Road || left == FakeRoad)
				{
					gameObject.transform.Rotate(0, 0, 180);
				}

				if(below == Road || below == FakeRoad)
				{
					gameObject.transform.Rotate(0, 0, -90);
				}

				if(above == Road || above == FakeRoad)
				{
					gameObject.transform.Rotate(0, 0, 90);
				}
				else
				{
					gameObject.transform.Rotate(0, 0, 180);
				}
			}

			// Grass cells get no extra floor beneath them.
			if (prefabName != "GrassSectionPrefab")
			{
				AddFloorSection(new Vector3(x, 0, z));
			}

			gameObject.transform.position = new Vector3(x, yAxis, z);

			var model = CreateInstance<ModelBase>();
			model.SetModel(gameObject);
			Buildings.Add(model);

		}

		/// <summary>
		/// Adds a grass tile only while RoadManager.IsPlayingTutorial is set; otherwise it does
		/// nothing. The tile goes into SceneryObjects so CleanUp destroys it.
		/// </summary>
		private void AddFloorSection(Vector3 position)
		{
			if (RoadManager.IsPlayingTutorial)
			{
				var gameObject = ObjectPool.GetObject("GrassSectionPrefab");
				gameObject.transform.position = position;
				LevelManager.SetGameObjectUnderRoot(gameObject);
				SceneryObjects.Add(gameObject);
			}
		}

		/// <summary>
		/// Every cell of the block gets a floor, but only the cell with no same-type neighbour
		/// above or to the left spawns the model. A horizontal run shifts it one unit to the middle
		/// of three cells: from column 4, the model is centred on column 5. A vertical run shifts
		/// it one row along z in the same way.
		/// </summary>
		private void SetupThreeWideBuilding(int h, int l, string buildingType, string prefabName)
		{
			/* PositionX = ColumnNumber
			* PositionZ = rowNumber 
			*/
			var left = GetSectionToLeft(h, l);
			var above = GetSectionAbove(h, l);
			var right = GetSectionToRight(h, l);
			var below = GetSectionBelow(h, l);
			float x = m_StartingPosition.x + l;
			float z = m_StartingPosition.y + h;// z axis in unity is identical to h
			if(prefabName != "CarParkPrefab")
			{
				AddFloorSection(new Vector3(x, 0, z));
			}

			if (above == buildingType)
			{
				return;
			}

			if (left == buildingType)
			{
				return;
			}

			GameObject gameObject = ObjectPool.GetObject(prefabName);
			LevelManager.SetGameObjectUnderRoot(gameObject);
			var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;

			if (right == buildingType)
			{
				x += 1f;
				if (prefabName == "3WideShopPrefab")
				{
					gameObject.transform.Rotate(0, 0, 270);
				}
				else
				{
					gameObject.transform.Rotate(0, 90, 0);
				}
				
			}

			if(below == buildingType)
			{
				z += 1f;
				// For the three-wide shop in a vertical run, a road or fake road to the right adds
				// a 180 turn about z.
				if (right == Road || right == FakeRoad)
				{
					if (prefabName == "3WideShopPrefab")
					{
						gameObject.transform.Rotate(0, 0, 180);
					}
				}
			}


			gameObject.transform.position = new Vector3(x, yAxis, z);

			var model = CreateInstance<ModelBase>();
			model.SetModel(gameObject);
			Buildings.Add(model);
		}

		/// <summary>
		/// Uses the same anchor rule as the three-wide case, but the offset is half a cell, the
		/// centre between two cells. With same-type cells both right and below, the model lands at
		/// the centre of a 2x2 block. Car parks get no grass floor.
		/// </summary>
		private void SetupTwoWideBuilding(int h, int l, string buildingType, string prefabName)
		{
			/* PositionX = ColumnNumber
			* PositionZ = rowNumber 
			*/
			var left = GetSectionToLeft(h, l);
			var above = GetSectionAbove(h, l);
			var right = GetSectionToRight(h, l);
			var below = GetSectionBelow(h, l);
			float x = m_StartingPosition.x + l;
			float z = m_StartingPosition.y + h;// z axis in unity is identical to h

			if (prefabName != "CarParkPrefab")
			{
				AddFloorSection(new Vector3(x, 0, z));
			}

			if (above == buildingType)
			{
				return;
			}

			if(left == buildingType)
			{
				return;
			}

			GameObject gameObject = ObjectPool.GetObject(prefabName);
			LevelManager.SetGameObjectUnderRoot(gameObject);
			var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;

			if (right == buildingType)
			{
				x += 0.5f;
				// These prefabs turn about z; any other turns about y.
				if ((prefabName == "OldBuildingPrefab" || prefabName == "CarParkPrefab" || prefabName == "WorkshopPrefab" || prefabName == "BarPrefab" || prefabName == "3WideShopPrefab"))
				{
					gameObject.transform.Rotate(0, 0, 270);
				}
				else
				{
					gameObject.transform.Rotate(0, 90, 0);
				}
				
			}

			if (below == buildingType)
			{
				z += 0.5f;
				// For a car park, workshop or bar in a vertical pair, a road or fake road to the
				// right adds a 180 turn about z.
				if (right == Road || right == FakeRoad)
				{
					if (prefabName == "CarParkPrefab" || prefabName == "WorkshopPrefab" || prefabName == "BarPrefab")
					{
						gameObject.transform.Rotate(0, 0, 180);
					}
				}
			}

			// Car parks sit at a fixed height just above the ground instead of half their rendered
			// height.
			if(prefabName == "CarParkPrefab")
			{
				yAxis = 0.005f;
			}

			gameObject.transform.position = new Vector3(x, yAxis, z);

			var model = CreateInstance<ModelBase>();
			model.SetModel(gameObject);
			Buildings.Add(model);
		}

		/// <summary>
		/// Every cell gets a floor. The cell with no same-type neighbour above or to the left
		/// spawns the model at the centre of the 2x2 block, +0.5 on x and z. The model is flagged
		/// so that ReadMaze adds it to TallBuildings.
		/// </summary>
		private void SetupFourSquareBuilding(int h, int l, string buildingType, string prefabName)
		{
			var above = GetSectionAbove(h, l);
			var left = GetSectionToLeft(h, l);
			float x = m_StartingPosition.x + l;
			float z = m_StartingPosition.y + h;// z axis in unity is identical to h

			AddFloorSection(new Vector3(x, 0, z));

			if (above == buildingType)
			{
				return;
			}

			if (left == buildingType)
			{
				return;
			}


			GameObject gameObject = ObjectPool.GetObject(prefabName);
			LevelManager.SetGameObjectUnderRoot(gameObject);
			var yAxis = gameObject.GetComponent<Renderer>().bounds.size.y / 2;

			x += .5f;
			z += .5f;

			gameObject.transform.position = new Vector3(x, yAxis, z);
			var model = CreateInstance<ModelBase>();
			model.SetModel(gameObject);
			model.CouldCollideWithCamera = true;
			Buildings.Add(model);
		}
	}
}
