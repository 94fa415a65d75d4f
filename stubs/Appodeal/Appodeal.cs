// Stand-in for the Appodeal Unity plugin (AppodealAds.Unity.Api.Appodeal and the listener
// interfaces). No ad service is reached: cache makes an ad type loaded, and show tells the
// registered listener that the ad was shown, finished and closed.
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        // Ad types are bit flags; the caller's own literals are 1 for interstitials and 16 for a
        // banner shown at the top.
        const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        const int BANNER_POSITIONS = 8 | 16 | 32;
        public const int REWARDED_VIDEO = 128;

        static readonly HashSet<int> loaded = new HashSet<int>();
        static IBannerAdListener bannerListener;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;

        /// <summary>
        /// Empty here, so nothing loads until cache is called; the real call starts the Appodeal
        /// SDK.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
        }

        /// <summary>
        /// Ignored here, so only a new cache call loads an ad again; the real setting makes the SDK
        /// load the next ad by itself.
        /// </summary>
        public static void setAutoCache(int adTypes, bool autoCache)
        {
        }

        public static void setBannerCallbacks(IBannerAdListener listener)
        {
            bannerListener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        public static void cache(int adTypes)
        {
            foreach (int type in new[] { INTERSTITIAL, BANNER, REWARDED_VIDEO })
            {
                if ((adTypes & type) != 0 && loaded.Add(type))
                {
                    if (type == INTERSTITIAL && interstitialListener != null)
                    {
                        interstitialListener.onInterstitialLoaded();
                    }
                    else if (type == BANNER && bannerListener != null)
                    {
                        bannerListener.onBannerLoaded();
                    }
                    else if (type == REWARDED_VIDEO && rewardedVideoListener != null)
                    {
                        rewardedVideoListener.onRewardedVideoLoaded();
                    }
                }
            }
        }

        public static bool isLoaded(int adTypes)
        {
            return loaded.Contains(adTypes);
        }

        public static bool show(int adTypes)
        {
            int type = (adTypes & BANNER_POSITIONS) != 0 ? BANNER : adTypes;
            if (!loaded.Remove(type))
            {
                return false;
            }
            if (type == REWARDED_VIDEO && rewardedVideoListener != null)
            {
                rewardedVideoListener.onRewardedVideoShown();
                // The reward is fixed here, not the amount and name set for the placement in the
                // Appodeal service.
                rewardedVideoListener.onRewardedVideoFinished(1, "coins");
                rewardedVideoListener.onRewardedVideoClosed();
            }
            else if (type == INTERSTITIAL && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            else if (type == BANNER && bannerListener != null)
            {
                bannerListener.onBannerShown();
            }
            return true;
        }
    }
}
