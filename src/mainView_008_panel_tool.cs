/*
 * Runs a shop panel with four tabs, gold, rmb, gift and power, each a UICheckbox that shows its
 * content group and its drag area. Tier buttons only store pending amounts in fields and open a
 * confirm window, and the commit handlers read those fields. Gold commits trade diamonds for gold
 * in one server call, power commits save a lowered diamond total and then add power, and rmb
 * commits hand a product id to gunshiTest.YDMMBuy. The isClick flag blocks new selections and
 * commits while a request is pending; callbacks, cancel buttons, a failed diamond check or a 2 s
 * timer clear it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class mainView_008_panel_tool : MonoBehaviour {

    private StringToNumimage goldStringToNumimage;
    /// <summary>
    /// 主菜单脚本
    /// </summary>
    private mainviewUI mMainviewUi;
    /// <summary>
    /// Found on the object named Main Camera2 in Awake; receives rmb purchases.
    /// </summary>
    private gunshiTest mGunshiTest;

    /// <summary>
    /// 需要购买道具的ID
    /// </summary>
    private string ydmmProduceId;
    /// <summary>
    /// Gold to add when a gold tier is confirmed; set by the ClickGold handlers.
    /// </summary>
    private int GoldNum;
    /// <summary>
    /// Diamond price of the pending gold tier; the rmb tier handlers also overwrite it.
    /// </summary>
    private int diamondNum;
    /// <summary>
    /// Power to add when a power tier is confirmed.
    /// </summary>
    private int powerNum;
    /// <summary>
    /// Diamonds spent for the pending power tier.
    /// </summary>
    private int powerCostDiamondNum;

    #region 商店 工控实例
    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject btnToolBack;

    /// <summary>
    /// 返回之后显示的主菜单窗口
    /// </summary>
    private GameObject mainViewShopWindows;

    /// <summary>
    /// Object named Contents, found in Awake, under which the back button places the shop window.
    /// </summary>
    private Transform parentTransform;

    /// <summary>
    /// 金币单选按钮
    /// </summary>
    public UICheckbox GoldUiCheckbox;

    /// <summary>
    /// 人民币单选按钮
    /// </summary>
    public UICheckbox RmbUiCheckbox;

    /// <summary>
    /// 道具单选按钮
    /// </summary>
    public UICheckbox GiftCheckbox;

    /// <summary>
    /// 体力按钮
    /// </summary>
    public UICheckbox PowerCheckbox;

    /// <summary>
    /// 滑动区域数组
    /// </summary>
    public GameObject[] DragGo;

    #region 工具商店 道具束
    /// <summary>
    /// 默认状态下返回的道具预设
    /// </summary>
    public GameObject GiftPrefab;

    /// <summary>
    /// Grid that receives one gift item per Global.Gifts entry.
    /// </summary>
    public UIGrid MUiGrid;
    #endregion

    #region 体力实例
    /// <summary>
    /// 点击购买的面板物体
    /// </summary>
    public GameObject[] PowerObjects;
    #endregion

    #region 金币 人民币 购买窗口

    #region 金币 人民币按钮实例
    /// <summary>
    /// The four gold buttons, in field order, are wired to tiers of 5000, 10400, 22000 and 56000
    /// gold for 10, 20, 40 and 100 diamonds.
    /// </summary>
    public GameObject Gold50BtnGameObject;
    public GameObject Gold100BtnGameObject;
    public GameObject Gold200BtnGameObject;
    public GameObject Gold500BtnGameObject;

    public GameObject Rmb10BtnGameObject;
    public GameObject Rmb20BtnGameObject;
    public GameObject Rmb50BtnGameObject;
    public GameObject Rmb100BtnGameObject;
    #endregion

    #region 体力按钮
    /// <summary>
    /// Indexes 0 to 3 buy 2, 5, 10 and 20 power for 5, 10, 15 and 20 diamonds.
    /// </summary>
    public GameObject[] PowerBtnGameObjects;
    #endregion

    /// <summary>
    /// 金币类型商品所在场景
    /// </summary>
    public GameObject Golds;
    /// <summary>
    /// 人民币类型商品所在场景
    /// </summary>
    public GameObject Rmbs;
    /// <summary>
    /// 道具类型商品所在场景
    /// </summary>
    public GameObject Gifts;
    /// <summary>
    /// 体力类型场景
    /// </summary>
    public GameObject Powers;

    #region 购买物品窗口实例
    /// <summary>
    /// 购买金币窗口实例
    /// </summary>
    public GameObject GoldWin;
    public GameObject GoldWinCommitBtnGameObject;
    public GameObject GoldWinCancelBtnGameObject;
    /// <summary>
    /// 购买人民币窗口实例
    /// </summary>
    public GameObject RmbWin;
    public GameObject RmbWinCommitBtnGameObject;
    public GameObject RmbWinCancelBtnGameObject;
    #endregion
    #endregion

    /// <summary>
    /// 人民币价格Label组
    /// </summary>
    public UILabel[] RmbUiLabels;

    /// <summary>
    /// 人民币对应的钻石购买数量组
    /// </summary>
    public StringToNumimage[] DiamondsNumimages;

    /// <summary>
    /// 各个人民币兑换比
    /// </summary>
    private string[] DiamondsNum;
    #endregion

    private GlobalMethod mGlobalMethod;

    /// <summary>
    /// 是否是点击了按钮.防止快地点击按钮，造成服务器数据刷新不及时的问题
    /// </summary>
    bool isClick = false;

	/// <summary>
	/// Chooses the starting tab: the gift tab when Global.FirstClickShopBtn is 1, in which case the
	/// firstClickShopBtn preference is set to 0, otherwise the rmb tab.
	/// </summary>
	void Awake () {
        if (Global.FirstClickShopBtn == 1)
        {
            GiftCheckbox.startsChecked = true;
            PlayerPrefs.SetInt("firstClickShopBtn", 0);
        }
        else
        {
            RmbUiCheckbox.startsChecked = true;
        }
        UIEventListener.Get(btnToolBack).onClick = onBtnToolBack;
        // Needs an active object named Contents in the scene at Awake.
        parentTransform = GameObject.Find("Contents").transform;

        GoldUiCheckbox.onStateChange = OnStateChangeGold;
        RmbUiCheckbox.onStateChange = OnStateChangeRmb;
        GiftCheckbox.onStateChange = OnStateChangeGift;
        PowerCheckbox.onStateChange = OnStateChangePower;

        UIEventListener.Get(Gold50BtnGameObject).onClick = ClickGold10;
        UIEventListener.Get(Gold100BtnGameObject).onClick = ClickGold20;
        UIEventListener.Get(Gold200BtnGameObject).onClick = ClickGold40;
        UIEventListener.Get(Gold500BtnGameObject).onClick = ClickGold100;

        UIEventListener.Get(Rmb10BtnGameObject).onClick = ClickRmb10;
        UIEventListener.Get(Rmb20BtnGameObject).onClick = ClickRmb20;
        UIEventListener.Get(Rmb50BtnGameObject).onClick = ClickRmb50;
        UIEventListener.Get(Rmb100BtnGameObject).onClick = ClickRmb100;

        UIEventListener.Get(PowerBtnGameObjects[0]).onClick = ClickPower1;
        UIEventListener.Get(PowerBtnGameObjects[1]).onClick = ClickPower2;
        UIEventListener.Get(PowerBtnGameObjects[2]).onClick = ClickPower5;
        UIEventListener.Get(PowerBtnGameObjects[3]).onClick = ClickPower10;

        UIEventListener.Get(GoldWinCommitBtnGameObject).onClick = ClickGoldCommit;
        UIEventListener.Get(GoldWinCancelBtnGameObject).onClick = ClickGoldCancel;

        UIEventListener.Get(RmbWinCommitBtnGameObject).onClick = ClickRmbCommit;
        UIEventListener.Get(RmbWinCancelBtnGameObject).onClick = ClickRmbCancel;

        // PowerObjects[0] is the power confirm window, [1] its commit button and [2] its cancel
        // button.
        UIEventListener.Get(PowerObjects[1]).onClick = ClickPowerCommit;
        UIEventListener.Get(PowerObjects[2]).onClick = ClickPowerCancel;

        mGlobalMethod = GetComponent<GlobalMethod>();
        mGunshiTest = GameObject.Find("Main Camera2").GetComponent<gunshiTest>();
        // Gold and diamond displays come from components on mainviewUI.Init and are refreshed by
        // UpdateNum.
        goldStringToNumimage = mainviewUI.Init.GetComponent<StringToNumimage>();
        mMainviewUi = mainviewUI.Init.GetComponent<mainviewUI>();
	}

    /// <summary>
    /// Cancelling releases the click lock so another tier can be chosen.
    /// </summary>
    private void ClickPowerCancel(GameObject go){
        isClick = false;
        NGUITools.SetActive(PowerObjects[0], false);
    }

    /// <summary>
    /// Checks the diamond balance locally; on success saveDiamond sends the balance lowered by the
    /// tier cost, and the lock stays set until addPowerCallback. Example: 30 diamonds on the
    /// 10-power tier saves 15.
    /// </summary>
    private void ClickPowerCommit(GameObject go){
        AudioController.Play("24001");
        if (isClick) return;
        isClick = true;
         if (Global.CurrentRole.DiamondNum < powerCostDiamondNum)
         {
             mGlobalMethod.DeleteLoading();
             isClick = false;
             NGUITools.SetActive(PowerObjects[0], false);
             // Queues the diamond error window on WindowConstans.windowList instead of spending.
             WindowConstans.windowList.Add(WindowConstans.DIAMOND_ERROR);
         }
         else
         {
             saveDiamond(powerCostDiamondNum * -1);
             NGUITools.SetActive(PowerObjects[0], false);
         }
    }

    private void ClickRmbCancel(GameObject go)
    {
        AudioController.Play("24001");
        isClick = false;
        NGUITools.SetActive(RmbWin, false);
    }

    /// <summary>
    /// No completion callback is used here, so ResetClickState releases the lock after 2 s; the
    /// product id is cleared once handed to YDMMBuy.
    /// </summary>
    private void ClickRmbCommit(GameObject go)
    {
        AudioController.Play("24001");
        if (isClick)
            return;
        isClick = true;
        mGunshiTest.YDMMBuy(ydmmProduceId, 1);
        ydmmProduceId = string.Empty;
        StartCoroutine(ResetClickState());
        NGUITools.SetActive(RmbWin, false);
    }

    private void ClickGoldCancel(GameObject go)
    {
        AudioController.Play("24001");
        isClick = false;
        NGUITools.SetActive(GoldWin, false);
    }

    /// <summary>
    /// Sends absolute totals, not changes: with 50 diamonds and 1000 gold, the 5000-gold tier for
    /// 10 diamonds sends DemondNum 40 and GoldNum 6000. The confirm window closes at once; the
    /// overlay and lock are cleared in DemondToGoldCallback.
    /// </summary>
    private void ClickGoldCommit(GameObject go)
    {
        AudioController.Play("24001");
        if (isClick)
            return;
        isClick = true;
        mGlobalMethod.CreateLoading(transform);
        if (Global.CurrentRole.DiamondNum < diamondNum)
        {
            mGlobalMethod.DeleteLoading();
            isClick = false;
            NGUITools.SetActive(GoldWin, false);
            WindowConstans.windowList.Add(WindowConstans.DIAMOND_ERROR);
        }
        else
        {
            DemondToGoldConfig config = new DemondToGoldConfig();
            config.DemondNum = Global.CurrentRole.DiamondNum - diamondNum;
            config.GoldNum = Global.CurrentRole.money + GoldNum;
            config.RoleId = Global.CurrentRole._id;
            mGlobalMethod.DemondToGold(config, DemondToGoldCallback);
            NGUITools.SetActive(GoldWin, false);
        }
    }

    private void DemondToGoldCallback(Role mRole)
    {
        // The returned role is adopted and the displays refreshed only for the same owner; the
        // overlay and lock are cleared either way.
        if (mRole.owner.Equals(Global.CurrentRole.owner))
        {
            Global.CurrentRole = mRole;
            UpdateNum();
        }
        mGlobalMethod.DeleteLoading();
        isClick = false;
        AudioController.Play("24002");
    }

    /// <summary>
    /// Each tab toggles its content group and its own drag area: power uses DragGo[1], gift [0],
    /// gold [2] and rmb [3].
    /// </summary>
    private void OnStateChangePower(bool state){
        NGUITools.SetActive(DragGo[1],state);
        NGUITools.SetActive(Powers, state);
    }

    private void OnStateChangeGift(bool state)
    {
        NGUITools.SetActive(DragGo[0], state);
        NGUITools.SetActive(Gifts, state);
    }

    private void OnStateChangeRmb(bool state)
    {
        NGUITools.SetActive(DragGo[3], state);
        NGUITools.SetActive(Rmbs, state);
        // Prices are refilled each time the rmb tab is turned on, which also creates the
        // DiamondsNum array the rmb tier handlers read.
        if (state)
        {
            SetRmbPrices();
        }
    }

    private void OnStateChangeGold(bool state)
    {
        NGUITools.SetActive(DragGo[2], state);
        NGUITools.SetActive(Golds, state);
    }

    /// <summary>
    /// Tier handlers ignore clicks while a purchase is pending and only store amounts before
    /// opening the confirm window.
    /// </summary>
    private void ClickPower10(GameObject go){
        if (isClick) return;
        powerNum = 20;
        powerCostDiamondNum = 20;
        NGUITools.SetActive(PowerObjects[0],true);
    }

    private void ClickPower5(GameObject go)
    {
        if (isClick) return;
        powerNum = 10;
        powerCostDiamondNum = 15;
        NGUITools.SetActive(PowerObjects[0], true);
    }

    private void ClickPower2(GameObject go)
    {
        if (isClick) return;
        powerNum = 5;
        powerCostDiamondNum = 10;
        NGUITools.SetActive(PowerObjects[0], true);
    }

    private void ClickPower1(GameObject go)
    {
        if (isClick) return;
        powerNum = 2;
        powerCostDiamondNum = 5;
        NGUITools.SetActive(PowerObjects[0], true);
    }

    private void ClickRmb100(GameObject go)
    {
        if (isClick)
            return;
        int Moneynum = Convert.ToInt32(RmbUiLabels[3].text);
        int Diamondnum = Convert.ToInt32(DiamondsNum[3]);
        diamondNum = Diamondnum;
        NGUITools.SetActive(RmbWin, true);
    }
    
    private void ClickRmb50(GameObject go)
    {
        if (isClick)
            return;
        int Moneynum = Convert.ToInt32(RmbUiLabels[2].text);
        int Diamondnum = Convert.ToInt32(DiamondsNum[2]);
        diamondNum = Diamondnum;
        // Stores the product id that ClickRmbCommit passes to YDMMBuy.
        ydmmProduceId = "PAYCODE_PLACEHOLDER_50";
        NGUITools.SetActive(RmbWin, true);
    }

    private void ClickRmb20(GameObject go)
    {
        if (isClick)
            return;
        int Moneynum = Convert.ToInt32(RmbUiLabels[1].text);
        int Diamondnum = Convert.ToInt32(DiamondsNum[1]);
        diamondNum = Diamondnum;
        ydmmProduceId = "PAYCODE_PLACEHOLDER_20";
        NGUITools.SetActive(RmbWin, true);
    }

    private void ClickRmb10(GameObject go)
    {
        if (isClick)
            return;
        // The tier's diamond count is read from DiamondsNum[0], which SetRmbPrices sets to 20.
        int Moneynum = Convert.ToInt32(RmbUiLabels[0].text);
        int Diamondnum = Convert.ToInt32(DiamondsNum[0]);
        diamondNum = Diamondnum;
        ydmmProduceId = "PAYCODE_PLACEHOLDER_10";
        NGUITools.SetActive(RmbWin, true);
    }
    private void ClickGold100(GameObject go)
    {
        if (isClick)
            return;
        GoldNum = 56000;
        diamondNum = 100;
        NGUITools.SetActive(GoldWin, true);
    }

    private void ClickGold40(GameObject go)
    {
        if (isClick)
            return;
        GoldNum = 22000;
        diamondNum = 40;
        NGUITools.SetActive(GoldWin, true);
    }

    private void ClickGold20(GameObject go)
    {
        if (isClick)
            return;
        GoldNum = 10400;
        diamondNum = 20;
        NGUITools.SetActive(GoldWin, true);
    }

    private void ClickGold10(GameObject go)
    {
        if (isClick)
            return;
        GoldNum = 5000;
        diamondNum = 10;
        NGUITools.SetActive(GoldWin, true);
    }

	// Use this for initialization
	void Start () {
        // Shop window prefab the back button instantiates.
        mainViewShopWindows = mainviewUI.Init.mainViewShopWindows;
        Initialization();
	}

    /// <summary>
    /// 商店反回按钮
    /// </summary>
    /// <param name="mGameObject"></param>
    private void onBtnToolBack(GameObject mGameObject){
        // Replaces this panel with a fresh shop window under Contents at the origin and unit
        // scale.
        AudioController.Play("24001");
        GameObject winGo = Instantiate(mainViewShopWindows) as GameObject;
        winGo.transform.parent = parentTransform;
        winGo.transform.localPosition = Vector3.zero;
        winGo.transform.localScale = Vector3.one;
        Destroy(gameObject);
    }

    /// <summary>
    /// Callers pass a signed change: the saved value is the current balance plus it, so −15 on a
    /// 30-diamond balance saves 15. The overlay created here is removed in addPowerCallback.
    /// </summary>
    private void saveDiamond(int diamond){
        mGlobalMethod.CreateLoading(transform);
        SaveGoldConfig mConfig = new SaveGoldConfig();
        mConfig.Num = diamond + Global.CurrentRole.DiamondNum;
        mConfig.RoleId = Global.CurrentRole._id;
        mConfig.starNum = Global.CurrentRole.starNum;
        mGlobalMethod.SaveDiamond(mConfig, saveDiamondCallback);
    }

    private void saveDiamondCallback(Role mRole)
    {
        if (mRole.owner.Equals(Global.CurrentRole.owner))
        {
            Global.CurrentRole = mRole;
            UpdateNum();
        }
        // The power request is built after the role may have been replaced, so it carries the id
        // of the refreshed role.
        AddPowerConfig mConfig = new AddPowerConfig();
        mConfig.RoleID = Global.CurrentRole._id;
        mConfig.PowerNum = powerNum;
        // Power is capped at 20: if current power plus the tier would pass it, the value 10 is
        // queued on WindowConstans.windowList and AddPower is not called.
        if (Global.CurrentRole.power + powerNum > 20)
        {
            WindowConstans.windowList.Add(10);
        }
        else
        {
            mGlobalMethod.AddPower(mConfig, addPowerCallback);
        }
    }

    private void addPowerCallback(string power){
        // The server returns the new power as text; Convert.ToInt32 throws on non-numeric input.
        Global.CurrentRole.power = Convert.ToInt32(power);
        mGlobalMethod.DeleteLoading();
        isClick = false;
    }

    /// <summary>
    /// Refreshes the diamond and gold displays from the current role.
    /// </summary>
    public void UpdateNum()
    {
        mMainviewUi.SetDiamondNum(Global.CurrentRole.DiamondNum.ToString());
        goldStringToNumimage.SetNumToImage(Global.CurrentRole.money.ToString());
    }

    private void Initialization()
    {
        InitializeGifts();
    }

    private void InitializeGifts()
    {
        Transform gridTransform = MUiGrid.transform;
        //遍历字典，并使用预设创建对应的元素
        foreach (KeyValuePair<string, UiGift> gift in Global.Gifts)
        {
            // One item per Global.Gifts entry, named by its key and placed at the grid's origin.
            GameObject giftItem = Instantiate(GiftPrefab) as GameObject;
            giftItem.name = gift.Key;
            giftItem.transform.parent = gridTransform;
            giftItem.transform.localPosition = Vector3.zero;
            giftItem.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Only three tiers are set; the fourth tier's parent object is deactivated so its button is
    /// hidden.
    /// </summary>
    private void SetRmbPrices()
    {
        //对钻石数量数组进行初始化，隐藏最后一个选项
        DiamondsNum = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
        RmbUiLabels[0].text = "2";
        RmbUiLabels[1].text = "4";
        RmbUiLabels[2].text = "6";

        DiamondsNumimages[0].SetNumToImage("20");
        DiamondsNumimages[1].SetNumToImage("50");
        DiamondsNumimages[2].SetNumToImage("80");
        DiamondsNum[0] = "20";
        DiamondsNum[1] = "50";
        DiamondsNum[2] = "80";
        NGUITools.SetActive(RmbUiLabels[3].transform.parent.gameObject, false);
    }

    /// <summary>
    /// Releases the click lock 2 s after an rmb commit.
    /// </summary>
    private IEnumerator ResetClickState()
    {
        yield return new WaitForSeconds(2);
        isClick = false;
    }
}
