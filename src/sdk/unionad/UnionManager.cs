/*
 * Loads and shows rewarded video ads through the SDK's AdNative. UnionManager creates the AdNative
 * and, when initRewardVideo is called, a UnionRewardVideo that keeps a small cache of loaded ads.
 * Each load request gets a RewardVideoAdListener. When a load succeeds, the listener attaches an
 * interaction listener and a download listener to the ad and stores it in the cache. play shows
 * the oldest cached ad and refills the cache. Results reach the caller's callback as ErrCode
 * values, coming from play itself, from failed loads, and from the ad's close or error events.
 */
using ByteDance.Union;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace sdk.unionad {
    public class UnionManager {
        public UnionRewardVideo RewardVideo { get { return _unionRewardVideo; } }

        public UnionManager() {
            // Created as soon as the manager is, and shared by every reward video instance it
            // makes.
            _adNative = SDK.CreateAdNative();
        }

        /// <summary>
        /// RewardVideo is null until this runs. A later call builds a new instance with an empty
        /// cache and starts cacheCount loads.
        /// </summary>
        public void initRewardVideo(string code, int cacheCount = 3) {
            _unionRewardVideo = new UnionRewardVideo(_adNative, code, cacheCount);
            _unionRewardVideo.preload();
        }

        private UnionRewardVideo _unionRewardVideo;
        private AdNative _adNative;
    }

    public class UnionRewardVideo {
        private AdNative _adNative;
        private onRewardVideoResult _callback;
        /// <summary>
        /// Defaults only: the constructor replaces the code and cache size, and setExtra replaces
        /// the rest.
        /// </summary>
        private string _code = "YOUR_REWARD_VIDEO_CODE_ID";
        private int _cacheCount = 3;
        private List<RewardVideoAd> _videos = new List<RewardVideoAd>();
        private string _rewardName = "gold";
        private int _rewardAmount = 1;
        private string _userId = "mw";
        private string _extra = "";

        public UnionRewardVideo(AdNative adNative, string code, int cacheCount) {
            _adNative = adNative;
            _code = code;
            _cacheCount = cacheCount;
        }

        /// <summary>
        /// Applies to ads loaded from now on; ads already cached keep the values they were loaded
        /// with.
        /// </summary>
        public void setExtra(string rewardName, int rewardAmount, string userId, string extra) {
            _rewardName = rewardName;
            _rewardAmount = rewardAmount;
            _userId = userId;
            _extra = extra;
        }

        /// <summary>
        /// Drops cached ads only; loads still in flight add to the cache when they finish.
        /// </summary>
        public void clear() {
            _videos.Clear();
        }

        /// <summary>
        /// Counts only ads already cached, not requests still pending. Example: with cacheCount 3
        /// and one cached ad it asks for two more; with more than cacheCount cached it asks for
        /// none.
        /// </summary>
        public void preload() {
            int count = _cacheCount - _videos.Count;
            for (int i = 0; i < count; i++) {
                loadRewardVideo();
            }
        }

        public void loadRewardVideo() {
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(_code)
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(640, 1136)
                .SetRewardName(_rewardName)
                .SetRewardAmount(_rewardAmount)
                .SetUserID(_userId)
                .SetMediaExtra(_extra)
                .SetOrientation(AdOrientation.Horizontal)
                .Build();
            // The listener holds this instance, so a successful load ends in save and a failed one
            // in invokeCallback.
            _adNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
        }

        public void save(RewardVideoAd r) {
            _videos.Add(r);
        }

        /// <summary>
        /// The callback replaces any earlier one and stays set, so it also receives later load
        /// errors and the shown ad's close or error result. With an empty cache it is called at
        /// once with NeedLoadVideo. Otherwise the first cached ad is shown and then removed.
        /// preload runs in both cases to refill the cache.
        /// </summary>
        public void play(onRewardVideoResult callback) {
            _callback = callback;
            if (_videos.Count > 0) {
                _videos[0].ShowRewardVideoAd();
                _videos.RemoveAt(0);
            } else {
                invokeCallback((int)ErrCode.NeedLoadVideo);
            }
            preload();
        }

        /// <summary>
        /// Does nothing while no callback has been set, for example on load errors before the first
        /// play.
        /// </summary>
        public void invokeCallback(int errCode, int adErrCode = 0, string adErrMsg = "") {
            _callback?.Invoke(errCode, adErrCode, adErrMsg);
        }
    }

    internal class RewardVideoAdListener : IRewardVideoAdListener {
        public RewardVideoAdListener(UnionRewardVideo unionRewardVideo) {
            _unionRewardVideo = unionRewardVideo;
        }

        /// <summary>
        /// Logs the load failure and passes the SDK's code and message on as adErrCode and
        /// adErrMsg.
        /// </summary>
        public void OnError(int code, string message) {
            Debug.LogErrorFormat("RewardVideoAdListener error: {0} {1}", code, message);
            _unionRewardVideo.invokeCallback((int)ErrCode.LoadAdError, code, message);
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad) {

        }

        /// <summary>
        /// Attaches the listeners before the ad enters the cache, so they are in place by the time
        /// play shows it.
        /// </summary>
        public void OnRewardVideoAdLoad(RewardVideoAd ad) {
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(_unionRewardVideo));
            ad.SetDownloadListener(new AppDownloadListener(_unionRewardVideo));
            _unionRewardVideo.save(ad);
        }

        public void OnRewardVideoCached() {

        }

        private UnionRewardVideo _unionRewardVideo;
    }

    internal class RewardAdInteractionListener : IRewardAdInteractionListener {
        private UnionRewardVideo _unionRewardVideo;
        /// <summary>
        /// Stays false unless OnRewardVerify reports true before the ad closes.
        /// </summary>
        private bool _rewardVerify;

        public RewardAdInteractionListener(UnionRewardVideo unionRewardVideo) {
            _unionRewardVideo = unionRewardVideo;
        }

        public void OnAdShow() {
            Debug.Log("rewardVideoAd show");
        }

        public void OnAdVideoBarClick() {
            Debug.Log("rewardVideoAd bar click");
        }

        /// <summary>
        /// Closing the ad is reported as success once the reward was verified, else as PlayAdError.
        /// </summary>
        public void OnAdClose() {
            _unionRewardVideo.invokeCallback(_rewardVerify ? (int)ErrCode.Success : (int)ErrCode.PlayAdError);
            Debug.Log("rewardVideoAd close");
        }

        public void OnVideoComplete() {
            Debug.Log("rewardVideoAd complete");
        }

        /// <summary>
        /// Reports PlayAdError as soon as the video fails, without waiting for the close.
        /// </summary>
        public void OnVideoError() {
            _unionRewardVideo.invokeCallback((int)ErrCode.PlayAdError);
            Debug.LogError("rewardVideoAd error");
        }

        /// <summary>
        /// Only records the flag; the result is reported when the ad closes.
        /// </summary>
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName) {
            _rewardVerify = rewardVerify;
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName);
        }
    }

    /// <summary>
    /// Only logs status messages for app downloads started from the ad; nothing reaches the
    /// callback.
    /// </summary>
    internal class AppDownloadListener : IAppDownloadListener {
        private UnionRewardVideo _unionRewardVideo;

        public AppDownloadListener(UnionRewardVideo unionRewardVideo) {
            _unionRewardVideo = unionRewardVideo;
        }

        public void OnIdle() {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName) {

            Debug.Log("下载中，点击下载区域暂停");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName) {
            Debug.Log("下载暂停，点击下载区域继续");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName) {
            Debug.LogError("下载失败，点击下载区域重新下载");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName) {
            Debug.Log("下载完成，点击下载区域重新下载");
        }

        public void OnInstalled(string fileName, string appName) {
            Debug.Log("安装完成，点击下载区域打开");
        }
    }
}
