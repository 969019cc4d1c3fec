/*
 * Drives the level-select map through scripted scenes and checks scrolling, buying, refused buys
 * and leaving the map. Map() rebuilds the global level table with five 300-gold levels, loads the
 * map, adds the grid and a btn_buy child to the level prefab, then activates it. Because Map reads
 * Global state, each test first calls Scene.Start to reset the role and the server copy, then
 * edits the role before building the map. Buy opens the buy window for one level and confirms it,
 * and the assertions compare Global.CurrentRole, Scene.Server and what the views show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelMapTests
{
    /// <summary>Five levels of 300 gold, on a map whose grid cells are 100 high.</summary>
    private static mainView_007_panel_scene_new2 Map()
    {
        // Clearing first keeps levels from an earlier test out. Keys are level numbers as strings,
        // and the grid rows are found by the same strings, as FindChild("5") shows.
        Global.Levels.Clear();
        for (int i = 1; i <= 5; i++)
            Global.Levels[i.ToString()] = new UiLevel { Level = i, Gold = 300, Name = "level" + i, SpriteName = "s" + i };
        mainView_007_panel_scene_new2 map = Player.Load<mainView_007_panel_scene_new2>("map");
        map.gameObject.AddComponent<GlobalMethod>();
        map.GridTransform.gameObject.AddComponent<UIGrid>().cellHeight = 100f;
        // The buy button goes on the prefab so each level row gets one, and a bought level later
        // hides its copy.
        new GameObject("btn_buy").transform.parent = map.LevelPrefab.transform;
        map.gameObject.SetActive(true);
        Player.Run(2f, 0.5f);
        return map;
    }

    private static void Buy(mainView_007_panel_scene_new2 map, string level)
    {
        // Passing a level and its grid row opens the buy window. The first YesNObjects entry
        // confirms, while the second closes the window without buying.
        map.SetUISpriteUILabel(Global.Levels[level], null, map.GridTransform.FindChild(level).gameObject);
        Player.Click(map.YesNObjects[0]);
    }

    [Fact]
    public void MapScrollsToTheFirstUnfinishedLevelAndDragsOneCell()
    {
        Scene.Start();
        // With levels 1 and 2 done, level 3 is the first unfinished one. At cellHeight 100 the
        // rows sit at 0 down to -400, so row 3 is at -200, and the scroll target settles at 200.
        Global.CurrentRole.completeList["1"] = new List<int> { 0, 1, 2 };
        Global.CurrentRole.completeList["2"] = new List<int> { 3, 4, 5 };
        mainView_007_panel_scene_new2 map = Map();
        Assert.Equal(5, map.GridTransform.childCount);
        Assert.Equal(-400f, map.GridTransform.FindChild("5").localPosition.y);
        Assert.Equal(200f, map.targetGO.transform.localPosition.y);
        // Dragging up leaves the target at 200, while dragging down moves it exactly one 100-high
        // cell, to 100.
        map.dragNor.SendMessage("OnDrag", new Vector2(0f, 1f));
        Player.Run(1f, 0.5f);
        Assert.Equal(200f, map.targetGO.transform.localPosition.y);
        map.dragNor.SendMessage("OnDrag", new Vector2(0f, -1f));
        Player.Run(1f, 0.5f);
        Assert.Equal(100f, map.targetGO.transform.localPosition.y);
    }

    [Fact]
    public void BuyingALevelSavesItsListAndGold()
    {
        mainviewUI main = Scene.Start();
        mainView_007_panel_scene_new2 map = Map();
        // The window shows the level name, its sprite name with "show" appended, and the 300 price
        // drawn as digit sprites.
        map.SetUISpriteUILabel(Global.Levels["2"], null, map.GridTransform.FindChild("2").gameObject);
        Assert.True(map.BuyWin.activeSelf);
        Assert.Equal("level2", map.BigLevelName.text);
        Assert.Equal("s2show", map.BigLevelSprite.spriteName);
        Assert.Equal("300", Scene.Shown(map.MStringToNumimage));
        Player.Click(map.YesNObjects[1]);
        Assert.False(map.BuyWin.activeSelf);

        // 1000 gold minus the 300 price leaves 700, both on the server and in the main view. The
        // server's completeList also gets key "1" holding {0, 1, 2}.
        Buy(map, "2");
        Assert.Equal(new List<int> { 0, 1, 2 }, Scene.Server.completeList["1"]);
        Assert.Equal(700, Scene.Server.money);
        Assert.Equal("700", Scene.Shown(main));
        Assert.False(map.GridTransform.FindChild("2/btn_buy").gameObject.activeSelf);
        Assert.False(map.BuyWin.activeSelf);
    }

    [Fact]
    public void TooLittleGoldOpensTheRechargeWindow()
    {
        // 100 gold is below the 300 price, so the buy opens the recharge window and nothing
        // reaches the server.
        Scene.Start(30, 100);
        mainView_007_panel_scene_new2 map = Map();
        Buy(map, "2");
        Assert.True(map.RechargeWindows.activeSelf);
        Assert.Empty(Scene.Server.completeList);
        Player.Click(map.RechargeBtns[1]);
        Assert.False(map.RechargeWindows.activeSelf);
        Player.Click(map.RechargeBtns[0]);
        Assert.NotNull(Scene.Contents.FindChild("rechargeViewWindows(Clone)"));
        Assert.Null(GameObject.Find("map"));
    }

    [Fact]
    public void AnUnfinishedEarlierLevelRefusesTheBuy()
    {
        Scene.Start();
        // Level 1 has only two entries here, against three in the other tests, so a buy of level 3
        // is refused and money stays at 1000.
        Global.CurrentRole.completeList["1"] = new List<int> { 0, 1 };
        mainView_007_panel_scene_new2 map = Map();
        Buy(map, "3");
        Assert.False(map.BuyWin.activeSelf);
        Assert.Equal(1000, Scene.Server.money);
        Assert.Empty(Scene.Server.completeList);
        // A null list is refused in the same way, and no Loading child is added.
        Global.CurrentRole.completeList["1"] = null;
        Buy(map, "3");
        Assert.False(map.BuyWin.activeSelf);
        Assert.Null(map.transform.FindChild("Loading"));
        Assert.Empty(Scene.Server.completeList);
    }

    [Fact]
    public void BackShowsTheMainPanelAndFinishOpensTheStartLevels()
    {
        mainviewUI main = Scene.Start();
        main.mainviewPanel.SetActive(false);
        Player.Click(Map().btnStartBack);
        Assert.True(main.mainviewPanel.activeSelf);
        Assert.Null(GameObject.Find("map"));
        Map().FinishLoadScene();
        Assert.NotNull(Scene.Contents.FindChild("mainViewStartLevelsWindows(Clone)"));
        Assert.Null(GameObject.Find("map"));
    }
}
