/*
 * Bridges the game to an Android-side SDK class through AndroidJavaClass calls for purchases,
 * sharing, installing and online checks, and turns purchase results received as strings into
 * diamond and gold grants. A paid result is matched by price in appChinaBuyCallback or by item id
 * in YDMMCallback, then passed to SaveDiamond. SaveDiamond chains a diamond save, an optional gold
 * save and a UI refresh through GlobalMethod callbacks. The sharing flag and saveGoldNum carry
 * state from a starting call to its later callback. Most entry points return at once in the
 * Windows editor.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using LitJson;

public class gunshiTest : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Awake; the save and loading calls below need it, so Awake
    /// must run before any purchase or share result arrives.
    /// </summary>
    private GlobalMethod mGlobalMethod;

    /// <summary>
    /// Only install assigns these two; the other methods build their own local class objects.
    /// </summary>
    AndroidJavaClass jc; 
	AndroidJavaObject jo;

    /// <summary>
    /// Gold amount held between SaveDiamond(int, int) and saveDiamondCallback; zero means no gold
    /// save follows the diamond save.
    /// </summary>
    private int saveGoldNum = 0;
    /// <summary>
    /// Of these three status codes, only success is compared, against SDKReturnData.status in
    /// YDMMCallback.
    /// </summary>
    public static int success = 1;
    public static int cancel = -1;
    public static int error = -2;
    /// <summary>
    /// Sent to the SDK by YDMMInit.
    /// </summary>
    public static string YDMMAPPID = "YOUR_APP_ID";                                 //应用ＩＤ
    public static string YDMMAPPKEY = "YOUR_APP_KEY";                               //应用密匙
    /// <summary>
    /// While true, further share requests exit without acting; ShareWX clears it itself, and
    /// ShareSina leaves it for SinaWeiboCallback to clear.
    /// </summary>
    private bool sharing = false;
    /// <summary>
    /// Cached transform of the scoring window, found by name, under which the loading indicator is
    /// created.
    /// </summary>
    private Transform scoringTransform;

    void Awake()
    {
        mGlobalMethod = GetComponent<GlobalMethod>();
    }

    public void zhifu(string payCode)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
    }

    public void zhifu(int payfree)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;

    }


    public void install(string apkname)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;

        // Gets the current Unity activity and calls its install method with the given name.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("install", apkname);
    }

    /// <summary>
    /// 存储钻石 存储金币
    /// </summary>
    /// <param name="diamondNum"></param>
    /// <param name="goldNum"></param>
    private void SaveDiamond(int diamondNum, int goldNum)
    {
        // Stored first, because the gold save only happens once the diamond save's callback
        // returns the updated role.
        saveGoldNum = goldNum;
        SaveDiamond(diamondNum);
    }
    private void SaveDiamond(int diamondNum)
    {
        // The new total is sent rather than the increment: buying 70 with 30 held sends Num = 100.
        int num = diamondNum + Global.CurrentRole.DiamondNum;
        SaveGoldConfig config = new SaveGoldConfig()
        {
            Num = num,
            RoleId = Global.CurrentRole._id
        };
        config.starNum = Global.CurrentRole.starNum;
        mGlobalMethod.SaveDiamond(config, saveDiamondCallback);
    }
    private void saveDiamondCallback(Role mRole)
    {
        // A returned role replaces the current one only if its owner matches; otherwise the result
        // is dropped, with no gold save and no UI update.
        if (mRole.owner.Equals(Global.CurrentRole.owner))
        {
            Global.CurrentRole = mRole;
            if (saveGoldNum != 0)
            {
                // The gold total is built from the role just returned, so granting 5000 on 1200
                // money sends 6200.
                SaveGoldConfig config = new SaveGoldConfig()
                {
                    Num = Global.CurrentRole.money + saveGoldNum,
                    RoleId = Global.CurrentRole._id
                };
                config.starNum = Global.CurrentRole.starNum;
                // Cleared before the request so a later diamond-only purchase does not repeat this
                // gold grant.
                saveGoldNum = 0;
                mGlobalMethod.SaveGold(config, saveGoldCallback);
            }
            else
            {
                UpdateNum();
            }
        }
    }

    private void saveGoldCallback(Role mRole)
    {
        if (mRole.owner.Equals(Global.CurrentRole.owner))
        {
            Global.CurrentRole = mRole;
            UpdateNum();
        }
    }

    /// <summary>
    /// Pushes the current role's diamond and gold counts to the main view as text.
    /// </summary>
    public void UpdateNum()
    {
        mainviewUI.Init.SetDiamondNum(Global.CurrentRole.DiamondNum.ToString());
        mainviewUI.Init.SetGoldNum(Global.CurrentRole.money.ToString());
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShareWX()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            yield break;
        if (sharing)
            yield break;
        sharing = true;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        string path = Application.persistentDataPath + "/share.png";
        // On mobile, Unity writes a relative screenshot name under persistentDataPath, which
        // matches path. The half-second wait gives the capture time to finish before the SDK reads
        // the file.
        Application.CaptureScreenshot("share.png");
        yield return new WaitForSeconds(0.5f);
        cls.CallStatic("sinaweiboShare", path);
        sharing = false;
    }
    public IEnumerator ShareSina()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            yield break;
        if (sharing)
            yield break;
        sharing = true;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        string path = Application.persistentDataPath + "/share.png";
        Application.CaptureScreenshot("share.png");
        yield return new WaitForSeconds(0.5f);
        cls.CallStatic("sinaweiboShare", path);

        // The scoring window is looked up once and cached, and a loading indicator is shown under
        // it until SinaWeiboCallback removes it.
        if (scoringTransform == null)
        {
            GameObject scoring = GameObject.Find("gameStart_001_Win_Scoring(Clone)");
            if (scoring != null)
                scoringTransform = scoring.transform;
        }
        if (scoringTransform != null)
        {
            mGlobalMethod.CreateLoading(scoringTransform);
        }
    }

    /// <summary>
    /// Runs one capture and yields a single frame; the returned path is discarded.
    /// </summary>
    IEnumerator cap()
    {
        CaptureScreenshot();
        yield return null;
    }

    /// <summary>
    /// Writes the current screen as a PNG to a fixed path on Android and returns that path; on
    /// other platforms the path stays empty and null is returned without capturing.
    /// </summary>
    private string CaptureScreenshot()
    {
        string imageFullPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            imageFullPath = "/mnt/sdcard/Assetbundles/share.png";
        }

        if (string.IsNullOrEmpty(imageFullPath)) return null;

        var nTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        nTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        nTexture.Apply();

        byte[] nByte = nTexture.EncodeToPNG();

        // Destroyed once encoded, since only the byte array is written out.
        UnityEngine.Object.Destroy(nTexture);

        // FileMode.Create overwrites any earlier file at this path.
        FileStream nFileStream = new FileStream(imageFullPath, FileMode.Create);
        nFileStream.Write(nByte, 0, nByte.Length);
        nFileStream.Close();

        return imageFullPath;
    }


    public void AppChinaOnline()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        cls.CallStatic("appchinaonline");
    }

    public void AppChinaOnlineCheck()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        cls.CallStatic("appchinaonlinecheck");
    }

    public void AppChinaBuy(int money, string productName)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        cls.CallStatic("appchinabuy", money, productName);
    }

    /// <summary>
    /// The amount arrives as text and is parsed as a double before rounding to an int, so "6.00"
    /// becomes 6 and grants 80 diamonds.
    /// </summary>
    private void appChinaBuyCallback(string money)
    {
        int diamondNum = 0;
        int goldNum = 0;
        int price = Convert.ToInt32(Convert.ToDouble(money));
        switch (price)
        {
            case 2:
                diamondNum = 20;
                break;
            case 4:
                diamondNum = 50;
                break;
            case 6:
                diamondNum = 80;
                break;
            case 5:
                diamondNum = 70;
                goldNum = 5000;
                break;
            // Price 1 revives the player in the resurgence window and leaves diamondNum at 0, so
            // nothing is saved.
            case 1:
                gameStart_002_Win_Resurgence mGameStart_002_Win_Resurgence = GameObject.Find("gameStart_002_Win_Resurgence(Clone)").GetComponent<gameStart_002_Win_Resurgence>();
                if (mGameStart_002_Win_Resurgence != null)
                {
                    mGameStart_002_Win_Resurgence.SetResurgence();
                }
                break;
            default:
                diamondNum = 0;
                goldNum = 0;
                break;
        }

        // Unknown prices and the revive case stop here. Gold is only granted together with
        // diamonds, so this check also covers gold.
        if (diamondNum == 0)
            return;

        SaveDiamond(diamondNum, goldNum);
    }

    public void YDMMInit(string appid, string appkey)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        cls.CallStatic("ydmmInit", YDMMAPPID, YDMMAPPKEY);
    }

    public void YDMMBuy(string produceId, int num)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;
        // An empty product id returns before any SDK call.
        if (string.IsNullOrEmpty(produceId))
            return;
        AndroidJavaClass cls = new AndroidJavaClass("net.sourceforge.simcpux.GameSdk");
        cls.CallStatic("ydmmPay", produceId, num);
    }

    private void YDMMCallback(string jsonstr)
    {
        int diamondNum = 0;
        int goldNum = 0;
        // Only a parsed status equal to success grants anything; other statuses fall through
        // silently.
        SDKReturnData sdkData = JsonMapper.ToObject<SDKReturnData>(jsonstr);
        if (sdkData.status == success)
        {
            // Each item id gives the same grant as one price in appChinaBuyCallback: 004 gives 70
            // diamonds plus 5000 gold like price 5, and 001 triggers the revive like price 1.
            switch (sdkData.itemid)
            {
                case "30000824934004":
                    diamondNum = 70;
                    goldNum = 5000;
                    break;
                case "30000824934002":
                    diamondNum = 20;
                    break;
                case "30000824934003":
                    diamondNum = 50;
                    break;
                case "30000824934005":
                    diamondNum = 80;
                    break;
                case "30000824934001":
                    gameStart_002_Win_Resurgence mGameStart_002_Win_Resurgence = GameObject.Find("gameStart_002_Win_Resurgence(Clone)").GetComponent<gameStart_002_Win_Resurgence>();
                    if (mGameStart_002_Win_Resurgence != null)
                    {
                        mGameStart_002_Win_Resurgence.SetResurgence();
                    }
                    break;
                default:
                    diamondNum = 0;
                    goldNum = 0;
                    break;
            }

            if (diamondNum == 0)
                return;

            SaveDiamond(diamondNum, goldNum);
        }
    }

    private void SinaWeiboCallback(string data)
    {
        // A result of "1" hides the share button. The sharing flag is reset for any result, and
        // the loading indicator is removed if a scoring window was found.
        if (data == "1")
        {
            GameObject obj = GameObject.Find("007_Btn_Share");
            if (obj != null)
            {
                NGUITools.SetActive(obj, false);
            }
        }
        sharing = false;
        if (scoringTransform != null)
        {
            mGlobalMethod.DeleteLoading();
        }
    }
}
