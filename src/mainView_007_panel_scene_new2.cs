/*
 * Drives a level-selection panel: it spawns one grid item per entry of Global.Levels, scrolls the
 * grid one cell at a time on vertical drags, and after a short delay auto-scrolls toward the first
 * level whose completion list holds fewer than three entries. A caller must first pass the chosen
 * level to SetUISpriteUILabel, which fills the display, remembers the level and its grid item, and
 * opens the buy window. The Yes button then runs BuyScene, whose server save of the completion
 * dictionary chains into a gold deduction and a second save. The back button, the first recharge
 * button and FinishLoadScene leave this panel by showing another window and destroying this
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mainView_007_panel_scene_new2 : MonoBehaviour {
    public UILabel BigLevelName;
    public UISprite BigLevelSprite;

    /// <summary>
    /// 选择的首关位置
    /// </summary>
    private GameObject selectBigLevelGameObject;

    /// <summary>
    /// Renders the selected level's gold price as number images in SetUISpriteUILabel.
    /// </summary>
    public StringToNumimage MStringToNumimage;

    /// <summary>
    /// 购买面板 Yes No按钮
    /// </summary>
    public GameObject[] YesNObjects;

    /// <summary>
    /// 购买窗口
    /// </summary>
    public GameObject BuyWin;

    #region 地图的拖拽

    /// <summary>
    /// 关卡预设
    /// </summary>
    public GameObject LevelPrefab;

    /// <summary>
    /// 拖拽的目标
    /// </summary>
    public Transform GridTransform;

    /// <summary>
    /// Grid holding the level items; its child count bounds how far MovePanel may scroll.
    /// </summary>
    private UIGrid mUiGrid;

    /// <summary>
    /// Supplies the loading overlay and the server save calls used by the purchase flow; read from
    /// this same GameObject in Awake.
    /// </summary>
    private GlobalMethod mGlobalMethod;
    #endregion

    /// <summary>
    /// 开始关卡面板
    /// </summary>
    private GameObject startPanel;

    /// <summary>
    /// 返回开始面板按钮
    /// </summary>
    public GameObject btnStartBack;

    /// <summary>
    /// 拖拽触发区域
    /// </summary>
    public GameObject dragNor;

    /// <summary>
    /// 拖拽目标地
    /// </summary>
    public GameObject targetGO;

    /// <summary>
    /// 开始关卡面板预设
    /// </summary>
    private GameObject mainViewStartLevelsWindows;

    /// <summary>
    /// 主菜单面板
    /// </summary>
    private GameObject mainviewPanel;

    /// <summary>
    /// 是否在拖动，在不能连续点击
    /// </summary>
    private bool isDragging = false;

    /// <summary>
    /// Parent under which FinishLoadScene places the start-levels window.
    /// </summary>
    private Transform contectsTransform;

    /// <summary>
    /// Scroll step, taken from the grid's cell height in Awake, so every drag or auto-scroll step
    /// moves the target by exactly one row.
    /// </summary>
    private float GridCell;
  
    /// <summary>
    /// 充值面板
    /// </summary>
    public GameObject RechargeWindows;

    /// <summary>
    /// 充值按钮
    /// </summary>
    public GameObject[] RechargeBtns;
    
    /// <summary>
    /// 钱的提示符号
    /// </summary>
    public UISprite RechargeTip;

    #region 恐龙蛋关卡购买
    /// <summary>
    /// 当前UI的关卡信息
    /// </summary>
    private UiLevel mUiLevel;
    #endregion

    /// <summary>
    /// Wires button and drag handlers and caches shared references from mainviewUI.Init;
    /// YesNObjects and RechargeBtns must each hold at least two entries, index 0 being the confirm
    /// button and index 1 the cancel button.
    /// </summary>
    void Awake() {
        mainViewStartLevelsWindows = mainviewUI.Init.mainViewStartLevelsWindows;
        mainviewPanel = mainviewUI.Init.mainviewPanel;
        UIEventListener.Get(btnStartBack).onClick = BackBtnGameObjectOnClick;
        UIEventListener.Get(dragNor).onDrag = OnDragNor;
        contectsTransform = mainviewUI.Init.contectsTransform;
        mUiGrid = GridTransform.GetComponent<UIGrid>();
        GridCell = mUiGrid.cellHeight;
        UIEventListener.Get(YesNObjects[0]).onClick = ClickYes;
        UIEventListener.Get(YesNObjects[1]).onClick = ClickNo;
        mGlobalMethod = GetComponent<GlobalMethod>();

        UIEventListener.Get(RechargeBtns[0]).onClick = OnClickRecharge;
        UIEventListener.Get(RechargeBtns[1]).onClick = OnClickRecharge;
    }

    /// <summary>
    /// 点击充值面板上的按钮，
    /// 当点击确定按键时，直接返回主菜单界面，主菜单界面，点击充值标识按钮，触发充值面板显示。
    /// 点击取消按钮的时候，关闭充值面板，
    /// </summary>
    /// <param name="go"></param>
    private void OnClickRecharge(GameObject go) {
        AudioController.Play("24001");
        // Buttons are told apart by name, so the two recharge buttons need different names; button
        // 0 opens the recharge view under the shared contents parent and destroys this panel,
        // button 1 only hides the recharge window.
        if (go.name.Equals(RechargeBtns[0].name)) {
            GameObject winGo = Instantiate(mainviewUI.Init.rechargeViewWindows) as GameObject;
            winGo.transform.parent = mainviewUI.Init.contectsTransform;
            winGo.transform.localPosition = Vector3.zero;
            winGo.transform.localScale = Vector3.one;
            Destroy(gameObject);
        }
        else if (go.name.Equals(RechargeBtns[1].name)) {
            NGUITools.SetActive(RechargeWindows,false);
        }
    }

    /// <summary>
    /// Confirms the purchase of the level last passed to SetUISpriteUILabel.
    /// </summary>
    private void ClickYes(GameObject go) {
        AudioController.Play("24001");
        BuyScene();
    }

    private void ClickNo(GameObject go) {
        AudioController.Play("24001");
        NGUITools.SetActive(BuyWin, false);
    }

    private void OnDragNor(GameObject go, Vector2 delta) {
        // Drag input uses the same one-cell stepping as auto-scroll, with a 0.1 s tween and three
        // visible rows.
        MovePanel(delta, 0.1f, 3);
    }

    // Use this for initialization
    void Start () {
        // Levels are spawned before the auto-scroll coroutine starts, so MovePanel sees the full
        // child count when it computes its limit.
        InitializeLevels();
        Global.gameStyle = 0;
        StartCoroutine(SetTweenPosition());
	}

    /// <summary>
    /// Swaps this panel for a new start-levels window, placed at the origin of the shared contents
    /// parent at unit scale.
    /// </summary>
    public void FinishLoadScene()
    {
        GameObject winGo = Instantiate(mainViewStartLevelsWindows) as GameObject;
        winGo.transform.parent = contectsTransform;
        winGo.transform.localPosition = Vector3.zero;
        winGo.transform.localScale = Vector3.one;
        Destroy(gameObject);
    }

    private void BackBtnGameObjectOnClick(GameObject go)
    {
        AudioController.Play("24001");
        // Re-shows the main menu panel before destroying this one so the main menu is visible once
        // this panel is gone.
        NGUITools.SetActive(mainviewPanel, true);
        Destroy(gameObject);
    }

    /// <summary>
    /// Each item is named after its dictionary key and stacked at the origin; setting repositionNow
    /// makes the UIGrid lay them out on its next update.
    /// </summary>
    private void InitializeLevels()
    {
        foreach (string s in Global.Levels.Keys)
        {
            GameObject levelItem = Instantiate(LevelPrefab) as GameObject;
            levelItem.name = s;
            levelItem.transform.parent = GridTransform;
            levelItem.transform.localPosition = Vector3.zero;
            levelItem.transform.localScale = Vector3.one;
        }
        mUiGrid.repositionNow = true;
    }
    
    /// <summary>
    /// Moves targetGO one cell per call with a tween, ignoring drags whose vertical part is under
    /// 0.2 and any call made while a tween is running; isDragging is cleared by the tween's
    /// onFinished. Negative delta moves down while y is above 0, positive moves up while y is below
    /// minY = GridCell × (children − showCount). Example: cell height 100, 8 levels and showCount 3
    /// give minY 500, so from y 0 five upward steps reach 500 and a sixth is refused.
    /// </summary>
    public void MovePanel(Vector2 delta, float duration, int showCount)
    {
        if (Mathf.Abs(delta.y) < 0.2f)
            return;
        Vector3 tarV3 = targetGO.transform.localPosition;
        if (!isDragging)
        {
            isDragging = true;
            float minY = GridCell * (mUiGrid.transform.childCount - showCount);
            if (delta.y < 0 && tarV3.y > 0)
            {
                TweenPosition tp = TweenPosition.Begin(targetGO, duration, new Vector3(tarV3.x, tarV3.y - GridCell, tarV3.z));
                tp.onFinished = (tween) =>
                {
                    isDragging = false;
                };
            }
            else if (delta.y > 0 && tarV3.y < minY)
            {
                TweenPosition tp = TweenPosition.Begin(targetGO, duration, new Vector3(tarV3.x, tarV3.y + GridCell, tarV3.z));
                tp.onFinished = (tween) =>
                {
                    isDragging = false;
                };
            }
            else
            {
                // No tween was started, so the flag must be cleared here or every later drag would
                // be ignored.
                isDragging = false;
            }
        }
    }

    /// <summary>
    /// Waits 0.3 s, then counts rows to scroll: zero when nothing is recorded or level 1 has fewer
    /// than three entries, otherwise Level − 1 of the first level, in Global.Levels enumeration
    /// order, whose entry is missing, null or shorter than three. Example: levels 1 to 3 complete
    /// and level 4 not gives three steps. If every level is complete, moveTime stays 0.
    /// </summary>
    private IEnumerator SetTweenPosition()
    {
        yield return new WaitForSeconds(0.3f);
        int moveTime = 0;
        if(Global.CurrentRole.completeList.Count == 0 || Global.CurrentRole.completeList["1"].Count < 3){
            moveTime = 0;
        }
        else{
            foreach (UiLevel uiLevel in Global.Levels.Values)
            {
               if(!Global.CurrentRole.completeList.ContainsKey(uiLevel.Level.ToString()) || 
                    Global.CurrentRole.completeList[uiLevel.Level.ToString()] == null ||
                    Global.CurrentRole.completeList[uiLevel.Level.ToString()].Count < 3)
               {
                   moveTime = uiLevel.Level - 1;
                   break;
               }
            }
        }

        for(int i = 0;i < moveTime; ++i)
        {
            // A y of 0.5 passes MovePanel's 0.2 threshold and scrolls up one cell; the 0.1 s wait
            // matches the tween duration, and a step arriving while isDragging is still set does
            // nothing.
            MovePanel(new Vector2(0.0f, 0.5f), 0.1f, 3);
            yield return new WaitForSeconds(0.1f);
        }
    }
    #region 购物面板


    /// <summary>
    /// 购买场景
    /// </summary>
    private void BuyScene(){
        // Shows the loading overlay; each return below removes it directly, and the success path
        // removes it in SaveCompleteListCallback.
        mGlobalMethod.CreateLoading(transform);
        // With no progress recorded at all, an empty list is seeded for every level number so the
        // key lookups below find entries.
        if(Global.CurrentRole.completeList.Count == 0 )
        {
            //新建一个 关卡与Int列表，
            foreach (KeyValuePair<string, UiLevel> item in Global.Levels)
            {
                string keyString = item.Value.Level.ToString();
                List<int> mList = new List<int>();
                Global.CurrentRole.completeList.Add(keyString,mList);
            }
        }

        //没钱不能购买
        if (Global.CurrentRole.money < mUiLevel.Gold)
        {
            // Not enough gold: the buy window is swapped for the recharge window and nothing is
            // written.
            NGUITools.SetActive(BuyWin, false);
            ShowRechargeWindows();
            mGlobalMethod.DeleteLoading();
            return;
        }

        // n is the first of three values written into the previous level's list; for levels 2 to
        // 11 it equals 3 × (Level − 2), e.g. level 5 gives 9 and writes 9, 10, 11, while any other
        // level keeps its own number as n.
        int n = mUiLevel.Level;
        if (n == 2)
        {
            n = 0;
        }else if (n == 3)
        {
            n = 3;
        }else if (n == 4)
        {
            n = 6;
        }else if (n == 5)
        {
            n = 9;
        }else if (n == 6)
        {
            n = 12;
        }else if (n == 7)
        {
            n = 15;
        }else if (n == 8 )
        {
            n = 18;
        }else if (n == 9)
        {
            n = 21;
        }else if (n == 10)
        {
            n = 24;
        }else if (n == 11)
        {
            n = 27;
        }
        //循环当前，默认存放order值的集合
        //如果集合里包含要购买总要开启的前一关卡的标识符，判断前一关是否完成，没完成不能购买
        if (Global.CurrentRole.completeList.ContainsKey((mUiLevel.Level - 1).ToString()))
        {
            // The level two below the one being bought must already hold exactly three entries,
            // otherwise the purchase stops; for level 2, j is 0 and the check is skipped.
            int j = mUiLevel.Level - 2;
            if (j > 0)
            {
                if (!Global.CurrentRole.completeList.ContainsKey(j.ToString()) || Global.CurrentRole.completeList[j.ToString()] == null || Global.CurrentRole.completeList[j.ToString()].Count != 3)
                {
                    NGUITools.SetActive(BuyWin, false);
                    mGlobalMethod.DeleteLoading();
                    return;
                }
            }
            if (Global.CurrentRole.completeList[(mUiLevel.Level - 1).ToString()] == null)
            {
                List<int> mList = new List<int>();
                Global.CurrentRole.completeList[(mUiLevel.Level - 1).ToString()] = mList;
           }
            // The previous level's list is replaced by three values, which meets the three-entry
            // checks here and in SetTweenPosition.
            Global.CurrentRole.completeList[(mUiLevel.Level - 1).ToString()].Clear();
            for(int i = n ;i<n+3;++i)
            {
                Global.CurrentRole.completeList[(mUiLevel.Level - 1).ToString()].Add(i);
            }
            //如果没有包含购买的关卡，新建一个Int列表
            if (!Global.CurrentRole.completeList.ContainsKey(mUiLevel.Level.ToString()))
            {
                // The bought level gets an empty list if it has none yet.
                List<int> mList = new List<int>();
                Global.CurrentRole.completeList.Add(mUiLevel.Level.ToString(), mList);
            }
        }
        else
        {
            // No entry for the previous level: lists for both it and the bought level are added
            // before the check on level Level − 2 runs.
            List<int> nList = new List<int>();
            List<int> sList = new List<int>();
            Global.CurrentRole.completeList.Add((mUiLevel.Level - 1).ToString(), nList);
            Global.CurrentRole.completeList.Add(mUiLevel.Level.ToString(), sList);
            int j = mUiLevel.Level - 2;
            if (j > 0)
            {
                if (!Global.CurrentRole.completeList.ContainsKey(j.ToString()) || Global.CurrentRole.completeList[j.ToString()] == null || Global.CurrentRole.completeList[j.ToString()].Count != 3)
                {
                    NGUITools.SetActive(BuyWin, false);
                    mGlobalMethod.DeleteLoading();
                    return;
                }
            }
            for (int i = n; i < n + 3; ++i)
            {
                Global.CurrentRole.completeList[(mUiLevel.Level - 1).ToString()].Add(i);
            }

        }
        // The whole completion dictionary is sent with the role id; gold is deducted only after
        // this save reports back.
        SaveCompleteListConfig completeListConfig = new SaveCompleteListConfig();
        completeListConfig.completeList = Global.CurrentRole.completeList;
        completeListConfig.RoleId = Global.CurrentRole._id;
        mGlobalMethod.SaveCompleteList(completeListConfig, SaveCompleteListCallback);
    }

    /// <summary>
    /// Runs after the completion list is saved: hides the item's buy button, closes the window and
    /// overlay, subtracts the price from local money and saves the new total with the current star
    /// count.
    /// </summary>
    private void SaveCompleteListCallback(Role mRole)
    {
        UpdateLevelState();
        NGUITools.SetActive(BuyWin, false);
        mGlobalMethod.DeleteLoading();
        Global.CurrentRole.money -= mUiLevel.Gold;
        SaveGoldConfig goldConfig = new SaveGoldConfig();
        goldConfig.Num = Global.CurrentRole.money;
        goldConfig.RoleId = Global.CurrentRole._id;
        goldConfig.starNum = Global.CurrentRole.starNum;
        mGlobalMethod.SaveGold(goldConfig, saveGoldCallback);
    }

    private void saveGoldCallback(Role mRole)
    {
        // The returned role replaces the current one only when it has the same owner; the gold
        // label is refreshed either way.
        if (mRole.owner.Equals(Global.CurrentRole.owner))
        {
            Global.CurrentRole = mRole;
        }
        mainviewUI.Init.SetGoldNum(Global.CurrentRole.money.ToString());
    }

    /// <summary>
    /// 更新关卡看板状态 
    /// </summary>
    private void UpdateLevelState(){
        // The item remembered by SetUISpriteUILabel must have a child named btn_buy.
        GameObject btnBuy = selectBigLevelGameObject.transform.FindChild("btn_buy").gameObject;
        NGUITools.SetActive(btnBuy, false);
    }
    #endregion

    /// <summary>
    /// 显示充值窗口
    /// </summary>
    public void ShowRechargeWindows(){
        NGUITools.SetActive(RechargeWindows, true);
     }

    /// <summary>
    /// 选择大关
    /// </summary>
    /// <param name="level">选择的大关本身</param>
    /// <param name="levelUiAtlas">选择的大关本身带的atlas</param>
    public void SetUISpriteUILabel(UiLevel level,UIAtlas levelUiAtlas,GameObject bigLevelGameObject)
    {
        // Records the level and its grid item for BuyScene and UpdateLevelState; the sprite name
        // is the level's sprite name with the suffix show.
        mUiLevel = level;
        BigLevelName.text = level.Name;
        BigLevelSprite.atlas = levelUiAtlas;
        BigLevelSprite.spriteName = level.SpriteName + "show";

        //选择的首关
        selectBigLevelGameObject = bigLevelGameObject;
        NGUITools.SetActive(BuyWin, true);
        MStringToNumimage.SetNumToImage(level.Gold.ToString());
    }

    /// <summary>
    /// Shows the same level details without opening the buy window or replacing the remembered grid
    /// item.
    /// </summary>
    public void _SetUISpriteUILabel(UiLevel level, UIAtlas levelUiAtlas){
        mUiLevel = level;
        BigLevelName.text = level.Name;
        BigLevelSprite.atlas = levelUiAtlas;
        BigLevelSprite.spriteName = level.SpriteName + "show";
    }
}
