// Stand-in for the ad SDK's ByteDance.Union types (an ad service can't be had here): written from the callers in src/.
namespace ByteDance.Union
{
    public class BannerAd { }
    public class InteractionAd { }
    public class SplashAd { }
    public class FeedAd { }
    public class DrawFeedAd { }
    public class ExpressAd { }
    public class NativeAd { }
    public class ExpressRewardVideoAd { }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    /// <summary>What one ad load asks for; the ad keeps it.</summary>
    public class AdSlot
    {
        internal string codeId;
        internal string rewardName;
        internal int rewardAmount;

        public class Builder
        {
            readonly AdSlot _slot = new AdSlot();

            public Builder SetCodeId(string codeId) { _slot.codeId = codeId; return this; }
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetRewardName(string name) { _slot.rewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { _slot.rewardAmount = amount; return this; }
            public Builder SetUserID(string id) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return _slot; }
        }
    }

    public class RewardVideoAd
    {
        readonly AdSlot _slot;
        IRewardAdInteractionListener _listener;

        internal RewardVideoAd(AdSlot slot) { _slot = slot; }

        /// <summary>The ad plays through to its end and is closed; the reward is always granted.</summary>
        public void ShowRewardVideoAd()
        {
            if (_listener == null) return;
            _listener.OnAdShow();
            _listener.OnVideoComplete();
            _listener.OnRewardVerify(true, _slot.rewardAmount, _slot.rewardName);
            _listener.OnAdClose();
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { _listener = listener; }

        // No ad here offers an app to download, so this listener is never called.
        public void SetDownloadListener(IAppDownloadListener listener) { }
    }

    public class AdNative
    {
        /// <summary>A slot without a code id fails; any other loads an ad at once.</summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            if (string.IsNullOrEmpty(adSlot.codeId))
            {
                listener.OnError(-1, "no code id");
                return;
            }
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
    }
}
