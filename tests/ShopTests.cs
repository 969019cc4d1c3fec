/*
 * Exercises the store and the tool shop: tab choice, buying gold and power with diamonds, diamonds
 * through SDK callbacks, and a paid revive. Program.Shop opens the tool shop on a freshly started
 * scene. Results are read from the server role, from the main view's digit sprites and from
 * WindowConstans.windowList, which collects the ids of popups that were shown. Payments stay
 * pending until a callback is sent to "Main Camera2".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void StoreBackOpensTheShopWindow()
    {
        Scene.Start();
        // The store needs its 001_btns/001_back children before the component is added, so that
        // the back button can be found.
        GameObject store = new GameObject("store");
        GameObject btns = new GameObject("001_btns");
        btns.transform.parent = store.transform;
        GameObject back = new GameObject("001_back");
        back.transform.parent = btns.transform;
        store.AddComponent<mainView_009_panel_store>();
        Player.Frame(0.1f);
        Player.Click(back);
        Assert.NotNull(Scene.Contents.FindChild("mainViewShopWindows(Clone)"));
        Assert.Null(GameObject.Find("store"));
    }

    [Fact]
    public void FirstVisitOpensGiftsAndLaterOnesRmb()
    {
        Scene.Start();
        Global.Gifts.Clear();
        Global.Gifts["101"] = new UiGift();
        Global.Gifts["102"] = new UiGift();
        mainView_008_panel_tool shop = Program.Shop();
        Assert.True(shop.Gifts.activeSelf);
        Assert.False(shop.Rmbs.activeSelf);
        // The first visit writes firstClickShopBtn as 0, and 1 is returned when the key is
        // missing. The second Program.Shop therefore opens the Rmbs tab.
        Assert.Equal(0, PlayerPrefs.GetInt("firstClickShopBtn", 1));
        // The grid holds one row per gift, named by its key.
        Assert.NotNull(shop.MUiGrid.transform.FindChild("102"));
        Assert.Equal(2, shop.MUiGrid.transform.childCount);
        Player.Click(shop.GoldUiCheckbox.gameObject);
        Assert.True(shop.Golds.activeSelf);
        Assert.False(shop.Gifts.activeSelf);
        Player.Click(shop.btnToolBack);
        Assert.NotNull(Scene.Contents.FindChild("mainViewShopWindows(Clone)"));
        Assert.Null(GameObject.Find("mainView_008_panel_tool"));

        shop = Program.Shop();
        Assert.True(shop.Rmbs.activeSelf);
        Assert.False(shop.Gifts.activeSelf);
        // The first three entries show prices 2, 4, 6 and diamonds 20, 50, 80. The fourth entry's
        // parent is hidden.
        Assert.Equal(new[] { "2", "4", "6" }, shop.RmbUiLabels.Take(3).Select(l => l.text));
        Assert.Equal(new[] { "20", "50", "80" }, shop.DiamondsNumimages.Take(3).Select(Scene.Shown));
        Assert.False(shop.RmbUiLabels[3].transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void GoldBoughtWithDiamondsUntilTheyRunShort()
    {
        mainviewUI main = Scene.Start(30, 1000);
        mainView_008_panel_tool shop = Program.Shop();
        // Gold50 turns 30 diamonds and 1000 gold into 20 and 6000, and both values are shown in
        // the main view.
        Player.Click(shop.Gold50BtnGameObject);
        Assert.True(shop.GoldWin.activeSelf);
        Player.Click(shop.GoldWinCommitBtnGameObject);
        Assert.False(shop.GoldWin.activeSelf);
        Assert.Equal(new[] { 20, 6000 }, new[] { Scene.Server.DiamondNum, Scene.Server.money });
        Assert.Equal("6000", Scene.Shown(main));
        Assert.Equal("20", Scene.Shown(main.DiamondNumimage));

        // Gold500 with 20 diamonds only records popup 9 and leaves both values unchanged.
        Player.Click(shop.Gold500BtnGameObject);
        Player.Click(shop.GoldWinCommitBtnGameObject);
        Assert.Equal(new[] { 9 }, WindowConstans.windowList);
        Assert.Equal(new[] { 20, 6000 }, new[] { Scene.Server.DiamondNum, Scene.Server.money });
    }

    [Fact]
    public void PowerBoughtWithDiamondsUpToFull()
    {
        // 25 diamonds and power 10: option 1 with commit gives 15 diamonds and power 15.
        Scene.Start(25);
        mainView_008_panel_tool shop = Program.Shop();
        Player.Click(shop.PowerBtnGameObjects[1]);
        Assert.True(shop.PowerObjects[0].activeSelf);
        Player.Click(shop.PowerObjects[1]);
        Assert.Equal(new[] { 15, 15 }, new[] { Scene.Server.DiamondNum, Scene.Server.power });
        Assert.Equal(15, Global.CurrentRole.power);

        // Option 3 then records popup 9, and option 2 records popup 10 with power still at 15.
        Player.Click(shop.PowerBtnGameObjects[3]);
        Player.Click(shop.PowerObjects[1]);
        Assert.Equal(new[] { 9 }, WindowConstans.windowList);

        Player.Click(shop.PowerBtnGameObjects[2]);
        Player.Click(shop.PowerObjects[1]);
        Assert.Equal(new[] { 9, 10 }, WindowConstans.windowList);
        Assert.Equal(15, Scene.Server.power);
    }

    [Fact]
    public void DiamondsBoughtWithMoneyOnlyWhenTheSdkAnswersPaid()
    {
        Scene.Start(30, 1000);
        mainView_008_panel_tool shop = Program.Shop();
        Player.Click(shop.RmbUiCheckbox.gameObject);
        Player.Click(shop.Rmb10BtnGameObject);
        // The commit only sends a ydmmPay call, and diamonds stay at 30 until a callback arrives.
        Player.Click(shop.RmbWinCommitBtnGameObject);
        Assert.Equal(new[] { "net.sourceforge.simcpux.GameSdk.ydmmPay(PAYCODE_PLACEHOLDER_10,1)" }, AndroidJavaObject.calls);
        Assert.Equal(30, Scene.Server.DiamondNum);

        GameObject camera = GameObject.Find("Main Camera2");
        // Status -1 changes nothing, while status 1 adds 20, giving 50. appChinaBuyCallback "5"
        // then brings diamonds to 120 and money to 6000.
        camera.SendMessage("YDMMCallback", "{\"status\":-1,\"itemid\":\"30000824934002\"}");
        Assert.Equal(30, Scene.Server.DiamondNum);
        camera.SendMessage("YDMMCallback", "{\"status\":1,\"itemid\":\"30000824934002\"}");
        Assert.Equal(50, Scene.Server.DiamondNum);
        camera.SendMessage("appChinaBuyCallback", "5");
        Assert.Equal(new[] { 120, 6000 }, new[] { Scene.Server.DiamondNum, Scene.Server.money });
        Assert.Equal("120", Scene.Shown(mainviewUI.Init.DiamondNumimage));
    }

    [Fact]
    public void PaidReviveRestartsTheRunner()
    {
        Scene.Start();
        Parkour par = new GameObject("Ren").AddComponent<Parkour>();
        GameObject camera = GameObject.Find("Main Camera2");
        // Each payment callback is tried against a new resurgence window. pao_Play is cleared
        // first, so each answer alone must restart the runner and destroy the window.
        foreach (string[] answer in new[] { new[] { "YDMMCallback", "{\"status\":1,\"itemid\":\"30000824934001\"}" }, new[] { "appChinaBuyCallback", "1" } })
        {
            par.pao_Play = false;
            new GameObject("gameStart_002_Win_Resurgence(Clone)").AddComponent<gameStart_002_Win_Resurgence>();
            camera.SendMessage(answer[0], answer[1]);
            Assert.True(par.pao_Play);
            Assert.Null(GameObject.Find("gameStart_002_Win_Resurgence(Clone)"));
        }
    }
}
