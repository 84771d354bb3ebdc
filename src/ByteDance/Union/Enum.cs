/*
 * Ad slot kinds and orientations, numbered from zero in order, so Banner is 0.
 */
using System.Runtime.CompilerServices;

namespace ByteDance.Union
{
	public enum AdSlotType
	{
		Banner,
		InteractionAd,
		Splash,
		CachedSplash,
		Feed,
		RewardVideo,
		FullScreenVideo,
		DrawFeed
	}

	public enum AdOrientation
	{
		Vertical,
		Horizontal
	}

}
