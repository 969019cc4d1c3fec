/*
 * Checks the power refill timer and the share and payment calls that gunshiTest sends towards the
 * phone. StartPower stores a LastTime 35 minutes in the past and then adds updatePower, so its
 * first frame accounts for the time away. The share tests start gunshiTest coroutines and read
 * AndroidJavaObject.calls, which records each Java call as a string, to see what was sent and in
 * what order.
 */
using System;
using UnityEngine;
using Xunit;

public class PowerAndShareTests
{
    private static void StartPower()
    {
        // From power 10, 35 minutes away gives 13 both locally and on the server, with the
        // countdown at "4 : 59".
        PlayerPrefs.SetString("LastTime", DateTime.Now.AddMinutes(-35).ToString());
        GameObject holder = new GameObject("power");
        holder.AddComponent<GlobalMethod>();
        holder.AddComponent<updatePower>();
        Player.Frame(1f);
    }

    [Fact]
    public void PowerRefillsWhileAwayAndEveryFiveMinutes()
    {
        Scene.Start();
        StartPower();
        Assert.Equal(new[] { 13, 13 }, new[] { Global.CurrentRole.power, Scene.Server.power });
        Assert.Equal("4 : 59", Global.DaoShuShiJian);
        // Another 300 seconds adds exactly one point and moves LastTime to within the last minute.
        Player.Run(300f, 1f);
        Assert.Equal(new[] { 14, 14 }, new[] { Global.CurrentRole.power, Scene.Server.power });
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("LastTime")) > DateTime.Now.AddMinutes(-1));
    }

    [Fact]
    public void PowerSendsNothingWithoutARole()
    {
        Scene.Start();
        // With a blank Role, power stays 0, the server keeps 10 and the countdown stays empty.
        Global.CurrentRole = new Role();
        StartPower();
        Player.Run(300f, 1f);
        Assert.Equal(0, Global.CurrentRole.power);
        Assert.Equal(10, Scene.Server.power);
        Assert.Equal(string.Empty, Global.DaoShuShiJian);
    }

    [Fact]
    public void SinaShareWaitsForItsCallbackBeforeAnother()
    {
        Scene.Start();
        gunshiTest sdk = GameObject.Find("Main Camera2").GetComponent<gunshiTest>();
        GameObject scoring = new GameObject("gameStart_001_Win_Scoring(Clone)");
        GameObject shareBtn = new GameObject("007_Btn_Share");
        // No call is made until a frame passes. After that there is one sinaweiboShare call
        // carrying the share.png path, and a Loading child appears under the scoring window.
        sdk.StartCoroutine(sdk.ShareSina());
        Assert.Empty(AndroidJavaObject.calls);
        Player.Frame(0.5f);
        Assert.Equal(new[] { "net.sourceforge.simcpux.GameSdk.sinaweiboShare(" + Application.persistentDataPath + "/share.png)" }, AndroidJavaObject.calls);
        Assert.NotNull(scoring.transform.FindChild("Loading"));
        // While the first share awaits its callback, a second share adds no call.
        sdk.StartCoroutine(sdk.ShareWX());
        Player.Frame(0.5f);
        Assert.Single(AndroidJavaObject.calls);

        // The callback "1" hides the share button and removes Loading, which lets the next share
        // through.
        sdk.gameObject.SendMessage("SinaWeiboCallback", "1");
        Assert.False(shareBtn.activeSelf);
        Assert.Null(scoring.transform.FindChild("Loading"));
        sdk.StartCoroutine(sdk.ShareSina());
        Player.Frame(0.5f);
        Assert.Equal(2, AndroidJavaObject.calls.Count);
    }

    [Fact]
    public void SdkCallsGoToThePhoneButNotFromTheEditor()
    {
        Scene.Start();
        gunshiTest sdk = GameObject.Find("Main Camera2").GetComponent<gunshiTest>();
        // The same sequence runs twice: on the default platform each call is recorded in order,
        // and after the switch to WindowsEditor none is.
        Action calls = () =>
        {
            sdk.StartCoroutine(sdk.ShareWX());
            Player.Frame(0.5f);
            sdk.AppChinaOnline();
            sdk.AppChinaOnlineCheck();
            sdk.AppChinaBuy(6, "diamonds");
            sdk.YDMMInit("id", "key");
            sdk.install("game.apk");
        };
        calls();
        Assert.Equal(new[]
        {
            "net.sourceforge.simcpux.GameSdk.sinaweiboShare(" + Application.persistentDataPath + "/share.png)",
            "net.sourceforge.simcpux.GameSdk.appchinaonline()",
            "net.sourceforge.simcpux.GameSdk.appchinaonlinecheck()",
            "net.sourceforge.simcpux.GameSdk.appchinabuy(6,diamonds)",
            "net.sourceforge.simcpux.GameSdk.ydmmInit(YOUR_APP_ID,YOUR_APP_KEY)",
            "com.unity3d.player.UnityPlayer.currentActivity.install(game.apk)",
        }, AndroidJavaObject.calls);
        AndroidJavaObject.calls.Clear();
        Application.platform = RuntimePlatform.WindowsEditor;
        calls();
        Assert.Empty(AndroidJavaObject.calls);
    }
}
