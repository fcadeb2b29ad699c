// The host's scenes: what the engine would load from the game's scene files. A scene is a list of
// objects and their components, plus the few inspector values without which the game cannot run;
// every other serialized reference is filled by the engine stand-in (DESIGN.md).
using System;
using Assets.Trains;
using SWS;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static class Scenes
    {
        public static void Build(int index)
        {
            if (index == 0) MainScene();
            else IntroductionScene();
        }

        static GameObject Add(string name, params Type[] components) => new GameObject(name, components);

        static GameObject Add(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject Add(string name, Vector3 position, params Type[] components)
        {
            var go = Add(name, components);
            go.transform.position = position;
            return go;
        }

        /// <summary>The camera, the event system and the menus that both scenes hold.</summary>
        static void Common()
        {
            Add("Main Camera", new Vector3(0, 10, -10), typeof(UnityEngine.Camera), typeof(Assets.Camera.MobileCamera));
            Add("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            var canvas = Add("Canvas", typeof(Canvas));
            var menu = Add(canvas, "MenuController", typeof(Assets.MenuItems.NewUI.ButtonMenu.MenuControllerScript));
            menu.GetComponent<Assets.MenuItems.NewUI.ButtonMenu.MenuControllerScript>().LoadingImages.Add(new Assets.Levels.LoadingScreenImage { Image = new Texture2D(1, 1) });
            // The challenge's and the time trial's counters sit in the panels the HUD shows only while one is on.
            var hud = menu.GetComponent<Assets.MenuItems.NewUI.ButtonMenu.MenuControllerScript>();
            hud.ChallengeGameObject = Add(menu, "ChallengePanel");
            hud.ChallengebackupText = Add(hud.ChallengeGameObject, "ChallengeText", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            hud.TimeTrialGameObject = Add(menu, "TimeTrialPanel");
            hud.TimeTrialBackupText = Add(hud.TimeTrialGameObject, "TimeTrialText", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            var pause = Add(canvas, "PauseMenu", typeof(Assets.MenuItems.NewUI.PauseMenuScript)); // the pause menu names its own object as the one it shows
            pause.GetComponent<Assets.MenuItems.NewUI.PauseMenuScript>().PauseMenuGameObject = pause;
            Add(canvas, "ScrollingMenuPanel", typeof(Assets.ScrollingMenu.ScrollingMenuPanelScript));
            Add(canvas, "ProfileMenu", typeof(Assets.MenuItems.NewUI.ProfileMenuScript));
            // The carousel's lock text sits on its lock image: hiding the image for an unlocked character hides both.
            var carousel = Add(canvas, "Carousel", typeof(Assets.CarouselSelector.UI.CarouselUIScript)).GetComponent<Assets.CarouselSelector.UI.CarouselUIScript>();
            carousel.LockedImage = Add(carousel.gameObject, "LockedImage");
            carousel.LockedText = Add(carousel.LockedImage, "LockedText", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            Add(canvas, "WhatsNewButton", typeof(Assets.Instructions.WhatsNewButtonScript));
            Add(canvas, "DialogGameObject", typeof(Assets.MenuItems.Dialogs.DialogGameObjectScript)).GetComponent<Assets.MenuItems.Dialogs.DialogGameObjectScript>().UiCavas = canvas;
            // The shop prefab's ShopPanel is the prefab itself: closing the shop destroys it whole.
            var shop = Resources.Load<Assets.Store.ShopScript>("ShopPrefab");
            shop.ShopPanel = shop.gameObject;
        }

        static void MainScene()
        {
            Common();
            var sky = Add("EnviroSky", typeof(EnviroSky));
            foreach (var name in new[] { "Clear Sky", "Cloudy 1", "Cloudy 2", "Cloudy 3", "Light Rain", "Heavy Rain", "Storm" })
                sky.GetComponent<EnviroSky>().Weather.weatherPresets.Add(EnviroWeatherPreset.Create(name, name.Contains("Rain") || name == "Storm" ? 1 : 0));
            Add("MissionsCompletedLeaderboard", typeof(Assets.Leaderboards.MissionsCompletedLeaderboard));
            Add("PlayerLevelLeaderboard", typeof(Assets.Leaderboards.PlayerLevelLeaderboard));
            var statues = new[] { At(3, 22), At(20, 0), At(3, -12), At(65, 20), At(39.5f, 17.5f) };
            for (int i = 1; i <= 5; i++) Add("Statue" + i, statues[i - 1]);
            Railway();
            Helipads();
            var duckCanvas = Add("DuckCanvas", typeof(Canvas));
            Add(duckCanvas, "Quote", typeof(UnityEngine.UI.Text));
            var ducks = new[] { "Pip", "Bram", "Tess", "Nell", "Ivy", "Otto", "Ravi", "Lumi", "Wren", "Dex" };
            for (int i = 0; i < ducks.Length; i++) // round the pond in the park
                Add(ducks[i] + "Duck", At(54.5f + (float)Math.Cos(i * Math.PI / 5), -17.5f + (float)Math.Sin(i * Math.PI / 5)));
            Add("MainLevelScript", typeof(Assets.Levels.SceneScripts.MainLevelScript));
        }

        static Vector3 At(float x, float z) => new Vector3(x, 0, z);

        /// <summary>A path named NAME (SWS and the game look it up by name): its waypoints are its children at POINTS.</summary>
        static PathManager Path(string name, params Vector3[] points)
        {
            var path = Add(name, typeof(PathManager));
            for (int i = 0; i < points.Length; i++) Add(path, "Waypoint " + i).transform.position = points[i];
            return path.GetComponent<PathManager>();
        }

        /// <summary>A station or helipad (named after its type) with its walk from ROAD, beside its road segment, to PLATFORM and back.</summary>
        static T Building<T>(string type, Vector3 at, Vector3 road, Vector3 platform) where T : InteractableBuilding
        {
            var building = Add(type.Substring(type.LastIndexOf('.') + 1), at, Engine.FindType(type)).GetComponent<T>();
            building.PathToPlatform = Path(building.name + " to platform", road, platform);
            building.PathFromPlatform = Path(building.name + " from platform", platform, road);
            return building;
        }

        /// <summary>
        /// The railway, round the city: "Train1" comes down the west side through station 1 (road 11, 14;
        /// level crossing at road 9, 16) to the south junction, whose signal sends trains on "Train3" (station 3
        /// in the old town, road 57, 16) or "Train2" (station 2 in the park, road 23, -23); both lead back to
        /// the start of "Train1". Two trains, one for each side of the platforms.
        /// </summary>
        static void Railway()
        {
            var stations = new[]
            {
                Building<TrainStation>("Assets.Trains.TrainStation1", At(9, 13.5f), At(10.3f, 14), At(9.6f, 13.1f)),
                Building<TrainStation>("Assets.Trains.Stations.TrainStation2", At(24, -24.5f), At(23, -23.8f), At(23.9f, -24.4f)),
                Building<TrainStation>("Assets.Trains.Stations.TrainStation3", At(58.5f, 17), At(57.7f, 16), At(58.4f, 16.9f)),
            };
            var across = new[] { (At(9.6f, 13.1f), At(8.4f, 13.1f)), (At(23.9f, -24.4f), At(23.9f, -25.6f)), (At(58.4f, 16.9f), At(59.6f, 16.9f)) };
            for (int i = 0; i < 3; i++)
                stations[i].PathAcrossBridgeToPlatform = Path(stations[i].name + " bridge", across[i].Item1, (across[i].Item1 + across[i].Item2) * 0.5f + Vector3.up, across[i].Item2);
            // Each path: the station's waypoints are 2 (slow down), 3 (stop) and 4 (speed up again).
            var paths = new[]
            {
                Path("Train1", At(9, 31), At(9, 18), At(9, 15.5f), At(9, 12), At(9, 11), At(3, 10), At(3, -26)),
                Path("Train2", At(3, -26), At(5, -25), At(18, -25), At(25, -25), At(26, -25), At(33, -25), At(33, 31), At(9, 31)),
                Path("Train3", At(3, -26), At(59, -26), At(59, 12), At(59, 18), At(59, 19), At(59, 31), At(9, 31)),
            };
            Add("MainGameSouthSignalPoint", At(4, -27), typeof(Assets.Trains.Signals.MainGameSouthSignalPoint)).GetComponent<Assets.Trains.Signals.SignalPoint>().StartingTrackName = "Train1";
            var crossing = Add("TrainCrossing", At(9, 16), typeof(TrainCrossing)).GetComponent<TrainCrossing>();
            (crossing.RoadPositionX, crossing.RoadPositionY) = (9, 16);
            AddTrain("Train", "TrainCarriage", SideOfStation.Inner, 0, paths, stations, crossing);
            AddTrain("Train (1)", "TrainCarriage (1)", SideOfStation.Outer, 2, paths, stations, crossing);
        }

        /// <summary>
        /// A locomotive and its carriage, each with a track (a mover) for each path, starting on path
        /// START. The waypoint events are what the scene wires: both change path at the last waypoint;
        /// the locomotive also runs the station's and the crossing's events and drives the carriage.
        /// </summary>
        static void AddTrain(string name, string carriageName, SideOfStation side, int start, PathManager[] paths, TrainStation[] stations, TrainCrossing crossing)
        {
            var nextTracks = new[] { "Train1,Train3", "Train2,Train1", "Train3,Train1" };
            Train Part(string partName)
            {
                var go = Add(partName, paths[start].waypoints[0].position, typeof(Train), typeof(splineMove), typeof(splineMove), typeof(splineMove));
                var part = go.GetComponent<Train>();
                var moves = go.GetComponents<splineMove>();
                (part.Track1, part.Track2, part.Track3, part.SideOfStation) = (moves[0], moves[1], moves[2], side);
                for (int i = 0; i < 3; i++)
                {
                    var (next, count) = (nextTracks[i], paths[i].GetWaypointCount());
                    moves[i].pathContainer = paths[i];
                    moves[i].enabled = moves[i].onStart = i == start;
                    for (int w = 0; w < count; w++) moves[i].events.Add(new UnityEvent());
                    moves[i].events[count - 1].AddListener(() => part.SwitchToTrack(next));
                }
                return part;
            }
            var locomotive = Part(name);
            var carriage = Part(carriageName);
            locomotive.Carriage = carriage;
            Engine.LeaveUnassigned(carriage, nameof(Train.Carriage));
            var tracks = new[] { locomotive.Track1, locomotive.Track2, locomotive.Track3 };
            for (int i = 0; i < 3; i++)
            {
                var station = stations[i];
                tracks[i].events[2].AddListener(() => locomotive.ApproachingStation(station));
                tracks[i].events[3].AddListener(locomotive.ReachedStation);
                tracks[i].events[4].AddListener(locomotive.LeftStation);
            }
            tracks[0].events[1].AddListener(crossing.CloseCrossing);
            tracks[0].events[3].AddListener(crossing.OpenCrossing);
        }

        /// <summary>
        /// The four helipads, each with its helicopter and flight paths (up from the pad, down onto it),
        /// and the park by pad 4, with its walk ("Park").
        /// </summary>
        static void Helipads()
        {
            var pads = new[]
            {
                (At(13, -16.5f), At(14.3f, -18), At(13.6f, -17.2f)),
                (At(41, 16.5f), At(42, 18.3f), At(41.6f, 17.2f)),
                (At(20.5f, 18.5f), At(22.3f, 19), At(21.2f, 18.8f)),
                (At(58, -18.5f), At(56.2f, -17.4f), At(57.3f, -18.2f)),
            };
            for (int i = 0; i < pads.Length; i++)
            {
                var (at, road, platform) = pads[i];
                var pad = Building<Assets.Helicopter.Helipad>("Assets.Helicopter.Helipads.Helipad" + (i + 1), at, road, platform);
                pad.TakeOffFlightPath = Path(pad.name + " take-off", at + Vector3.up * 0.5f, at + Vector3.up * 4.5f);
                pad.LandingFlightPath = Path(pad.name + " landing", at + Vector3.up * 4.5f, at);
                var helicopter = Add("Helicopter" + (i + 1), at, typeof(Assets.Helicopter.Helicopter), typeof(splineMove)).GetComponent<Assets.Helicopter.Helicopter>();
                (helicopter.SplineMove, helicopter.CurrentHelipad, pad.HelicoptetAtPad) = (helicopter.GetComponent<splineMove>(), pad, helicopter);
            }
            Path("Park", At(55.5f, -16.5f), At(53.5f, -16.5f), At(53.5f, -18.5f), At(55.5f, -18.5f), At(56.2f, -17.3f));
        }

        static void IntroductionScene()
        {
            Common();
            Add("IntroductionLevelScript", typeof(Assets.Levels.SceneScripts.IntroductionLevelScript));
        }
    }
}
