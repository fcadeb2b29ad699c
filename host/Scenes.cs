// The host's scenes: what the engine would load from the game's scene files. A scene is a list of
// objects and their components, plus the few inspector values without which the game cannot run;
// every other serialized reference is filled by the engine stand-in (DESIGN.md).
using System;
using UnityEngine;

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
            Add(canvas, "PauseMenu", typeof(Assets.MenuItems.NewUI.PauseMenuScript));
            Add(canvas, "ScrollingMenuPanel", typeof(Assets.ScrollingMenu.ScrollingMenuPanelScript));
            Add(canvas, "ProfileMenu", typeof(Assets.MenuItems.NewUI.ProfileMenuScript));
            Add(canvas, "Carousel", typeof(Assets.CarouselSelector.UI.CarouselUIScript));
            Add(canvas, "WhatsNewButton", typeof(Assets.Instructions.WhatsNewButtonScript));
        }

        static void MainScene()
        {
            Common();
            var sky = Add("EnviroSky", typeof(EnviroSky));
            foreach (var name in new[] { "Clear Sky", "Cloudy 1", "Cloudy 2", "Cloudy 3", "Light Rain", "Heavy Rain", "Storm" })
                sky.GetComponent<EnviroSky>().Weather.weatherPresets.Add(EnviroWeatherPreset.Create(name, name.Contains("Rain") || name == "Storm" ? 1 : 0));
            Add("MissionsCompletedLeaderboard", typeof(Assets.Leaderboards.MissionsCompletedLeaderboard));
            Add("PlayerLevelLeaderboard", typeof(Assets.Leaderboards.PlayerLevelLeaderboard));
            for (int i = 1; i <= 5; i++) Add("Statue" + i, new Vector3(10 * i, 0, 5));
            Add("TrainCarriage");
            Add("TrainCarriage (1)");
            var duckCanvas = Add("DuckCanvas", typeof(Canvas));
            Add(duckCanvas, "Quote", typeof(UnityEngine.UI.Text));
            foreach (var duck in new[] { "Pip", "Bram", "Tess", "Nell", "Ivy", "Otto", "Ravi", "Lumi", "Wren", "Dex" })
                Add(duck + "Duck", new Vector3(20, 0, 20));
            Add("MainLevelScript", typeof(Assets.Levels.SceneScripts.MainLevelScript));
        }

        static void IntroductionScene()
        {
            Common();
            Add("IntroductionLevelScript", typeof(Assets.Levels.SceneScripts.IntroductionLevelScript));
        }
    }
}
