/*
 * Tests SDKManager, whose init picks bridges by Application.platform, and its reward-video ads.
 * Host.Reset clears Host.log, which records Java class creation, Java calls, ad events and logged
 * errors, so each test asserts on exactly the entries it caused.
 */
using System.Collections.Generic;
using System.Linq;
using sdk;
using UnityEngine;
using Xunit;

public class SdkTests
{
    [Fact]
    public void Init_makes_the_platforms_bridges_and_android_ones_call_java_by_name()
    {
        Host.Reset();
        var mgr = new SDKManager();
        Application.platform = RuntimePlatform.Android;
        // On Android, init creates three Java classes: one for the first bridge and one each for
        // two bridges that share the second class name.
        mgr.init();
        mgr.Wechat.sendWebPage(1, "http://p", "http://t", "title", "desc");
        mgr.OpenInstall.reportRegister();
        Assert.Null(mgr.WallE.getChannelExtraInfoByKey("k"));
        const string wx = "AndroidJavaClass com.dorvinor.monsterwinner.wechat.WXMain";
        const string main = "AndroidJavaClass com.dorvinor.monsterwinner.GameMainActivity";
        Assert.Equal(new[] {
            wx, main, main,
            wx + ".sendWebPage(1, http://p, http://t, title, desc)",
            main + ".reportRegister()",
            main + ".getChannelExtraInfoByKey(k)",
        }, Host.log);
        // Off Android no Java class is made: the iOS and standalone bridges answer.
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Re-running init off Android logs nothing; the iOS bridge answers "iOS" directly.
        mgr.init();
        Assert.Equal("iOS", mgr.WallE.getChannelId());
        Application.platform = RuntimePlatform.LinuxPlayer;
        mgr.init();
        mgr.Wechat.sendWebPage(1, "http://p", "http://t", "title", "desc");
        Assert.Equal("0", mgr.WallE.getChannelId());
        // Still six entries: the iOS and Linux calls, including sendWebPage, added none.
        Assert.Equal(6, Host.log.Count);
    }

    [Fact]
    public void Each_play_shows_a_cached_ad_and_calls_back_success_once()
    {
        Host.Reset();
        var mgr = new SDKManager();
        mgr.init();
        // The second argument matches the number of ads loaded, so three plays each find one
        // ready.
        mgr.UnionMgr.initRewardVideo("code", 3);
        for (int i = 0; i < 3; i++) {
            var calls = new List<(int, int, string)>();
            int shown = Host.log.Count(l => l == "rewardVideoAd show");
            mgr.UnionMgr.RewardVideo.play((e, c, m) => calls.Add((e, c, m)));
            // The callback runs within play, once, with (0, 0, "").
            Assert.Equal(new[] { (0, 0, "") }, calls);
            Assert.Equal(shown + 1, Host.log.Count(l => l == "rewardVideoAd show"));
        }
        Assert.Contains("verify:True amount:1 name:gold", Host.log);
    }

    [Fact]
    public void Empty_code_loads_no_ad_and_play_calls_back_the_failures()
    {
        Host.Reset();
        var mgr = new SDKManager();
        mgr.init();
        // With an empty code id each of the three loads fails and logs one error.
        mgr.UnionMgr.initRewardVideo("", 3);
        Assert.Equal(3, Host.log.Count(l => l.StartsWith("[Error] RewardVideoAdListener error")));
        var calls = new List<(int, int, string)>();
        mgr.UnionMgr.RewardVideo.play((e, c, m) => calls.Add((e, c, m)));
        var loadError = ((int)ErrCode.LoadAdError, -1, "no code id");
        // Play first reports NeedLoadVideo with code 0, then one LoadAdError (-1, "no code id")
        // per failed load, and shows nothing.
        Assert.Equal(new[] { ((int)ErrCode.NeedLoadVideo, 0, ""), loadError, loadError, loadError }, calls);
        Assert.DoesNotContain("rewardVideoAd show", Host.log);
    }
}
