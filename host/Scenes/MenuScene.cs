/*
 * Builds the menu scene in code: camera, canvas, the menu manager with its first screen and
 * loading panel, then MenuScreens and MenuShops for the rest. Order matters here. The panels list
 * and money texts are set before those builders append to them. The shop controller is read back
 * only after MenuShops has made it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>Scene 1 "menu": the menu's screens, the coins and the save data reader.</summary>
    public static class MenuScene
    {
        public static void Build()
        {
            Make.MainCamera();
            GameObject canvas = Make.Ui("Canvas", null);
            MenuManager menu = Make.Add<MenuManager>("MenuManager");
            menu.state = MenuState.FirstScreen;
            Make.Add<MoneyController>("MoneyController");
            SaveManagerDataReader reader = Make.Add<SaveManagerDataReader>("SaveManagerDataReader");

            GameObject first = Make.Ui("FirstScreen", canvas.transform);
            Make.Text("MoneyText", first.transform, "0");
            Make.Button("PlayButton", first.transform, menu.StartGame, "PLAY");

            GameObject loading = Make.Ui("LoadingPanel", canvas.transform, false);
            Make.Text("LoadingText", loading.transform, "Loading").gameObject.AddComponent<LoadingText>();

            menu.moneyText = new[] { first.transform.Find("MoneyText").GetComponent<UnityEngine.UI.Text>() };
            menu.loadingPanel = loading;
            menu.panels = new List<Panel>
            {
                Panel(MenuState.FirstScreen, first),
                Panel(MenuState.Loading, loading),
            };
            MenuScreens.Build(canvas.transform, menu, first);
            MenuShops.Build(canvas.transform, menu, first);
            // ShopPanel and menu.shopController exist only after MenuShops.Build has run, so these
            // two lines must follow it.
            Make.Button("CloseShopButton", canvas.transform.Find("ShopPanel"), menu.CloseShop, "X");
            reader.shopController = menu.shopController;
        }

        public static Panel Panel(MenuState state, params GameObject[] objects)
        {
            // The panel's name is the state's enum name, for example Missions or Loading.
            return new Panel { name = state.ToString(), state = state, gameObjects = objects, timeScale = 1f };
        }
    }
}
