// The start. It does the host's part, building the main view and the shop as their scenes would,
// then buys gold with diamonds twice through the shop's own buttons and the game server stand-in.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        MainView();
        Role role = new Role { _id = "1", owner = "player", DiamondNum = 30, money = 1000 };
        GameServer.AddRole(role);
        Global.CurrentRole = role;
        mainView_008_panel_tool shop = Shop();
        Player.Click(shop.GoldUiCheckbox.gameObject);
        Buy(shop, shop.Gold50BtnGameObject);
        Buy(shop, shop.Gold500BtnGameObject);
    }

    private static void Buy(mainView_008_panel_tool shop, GameObject pack)
    {
        Player.Click(pack);
        Player.Click(shop.GoldWinCommitBtnGameObject);
        Role held = GameServer.GetRole("1");
        Console.WriteLine("diamonds " + held.DiamondNum + ", gold " + held.money + ", windows: " + string.Join(",", WindowConstans.windowList));
    }

    /// <summary>The main view with its own figures, "Contents" and "Main Camera2", as the main scene holds them.</summary>
    public static mainviewUI MainView()
    {
        mainviewUI main = Player.Load<mainviewUI>("mainviewUI");
        main.gameObject.AddComponent<StringToNumimage>();
        main.contectsTransform = new GameObject("Contents").transform;
        GameObject camera = new GameObject("Main Camera2");
        camera.AddComponent<GlobalMethod>();
        camera.AddComponent<gunshiTest>();
        main.gameObject.SetActive(true);
        return main;
    }

    /// <summary>The shop window, its four tabs in one group.</summary>
    public static mainView_008_panel_tool Shop()
    {
        mainView_008_panel_tool shop = Player.Load<mainView_008_panel_tool>("mainView_008_panel_tool");
        shop.gameObject.AddComponent<GlobalMethod>();
        foreach (UICheckbox tab in new[] { shop.GoldUiCheckbox, shop.RmbUiCheckbox, shop.GiftCheckbox, shop.PowerCheckbox })
            tab.radioButtonRoot = shop.transform;
        shop.gameObject.SetActive(true);
        Player.Frame(0.1f);
        return shop;
    }
}
