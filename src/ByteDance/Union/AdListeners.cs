/*
 * Callback interfaces that ad code uses to report back to game code. Load listeners get either an
 * error code and message or the loaded ad. Banner, interaction and splash pass back one ad; feed,
 * draw feed and express pass back a list; native passes a Java list plus one NativeAd. Interaction
 * listeners report show, click, dismiss, skip or time-over events on an ad that has already
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
	/// <summary>
	/// Banner广告监听器
	/// </summary>
	public interface IBannerAdInteractionListener
	{
		/// <summary>
		/// 广告物料展示
		/// </summary>
		void OnAdShow(int type);

		/// <summary>
		/// 广告被点击
		/// </summary>
		void OnAdClicked(int type);
	}

	/// <summary>
	/// Banner广告监听器
	/// </summary>
	public interface IBannerAdListener 
	{
		void OnError(int code, string message);
		void OnBannerAdLoad(BannerAd ad);
	}

	/// <summary>
	/// Dislike监听器
	/// </summary>
	public interface IDislikeInteractionListener
	{
		/// <summary>
		/// Gets the chosen option's position together with its text; OnCancel takes no arguments.
		/// </summary>
		void OnSelected(int position, string value);

		void OnCancel();
	}


	/// <summary>
	/// 互动广告监听器
	/// </summary>
	public interface IInteractionAdInteractionListener
	{
		void OnAdShow();

		void OnAdClicked();

		void OnAdDismiss();
	}

	/// <summary>
	/// 互动广告监听器
	/// </summary>
	public interface IInteractionAdListener
	{
		void OnError(int code, string message);
		void OnInteractionAdLoad(InteractionAd ad);
	}

	/// <summary>
	/// 开屏广告监听器
	/// </summary>
	public interface ISplashAdInteractionListener
	{

		void OnAdShow(int type);

		void OnAdClicked(int type);

		void OnAdSkip();

		void OnAdTimeOver();
	}

	/// <summary>
	/// 开屏广告监听器
	/// </summary>
	public interface ISplashAdListener
	{
		void OnError(int code, string message);
		void OnSplashAdLoad(SplashAd ad);
	}

	public interface IDrawFeedAdListener
	{
		void OnError(int code, string message);
		void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
	}
	/// <summary>
	/// 瀑布流广告监听器
	/// </summary>
	public interface IFeedAdListener
	{
		void OnError(int code, string message);
		void OnFeedAdLoad(IList<FeedAd> ads);
	}

	/// <summary>
	/// 原生Express模板广告监听器
	/// </summary>
	public interface IExpressAdListener
	{
		void OnError(int code, string message);
		/// <summary>
		/// Takes a concrete List, where the feed and draw feed listeners take IList.
		/// </summary>
		void OnExpressAdLoad(List<ExpressAd> ads);
	}

	/// <summary>
	/// 原生图片广告监听器
	/// </summary>
	public interface INativeAdListener
	{
		void OnError(int code, string message);
		/// <summary>
		/// Gets the raw AndroidJavaObject list next to the wrapped NativeAd.
		/// </summary>
		void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
	}
}
