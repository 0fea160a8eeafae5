/*
 * String constants for the AdMob app id and the banner, interstitial and rewarded ad unit ids.
 */
using UnityEngine;

namespace TorvoNo.Resdef
{
    public class Admob
    {
        public const string AppId = "YOUR_ADMOB_APP_ID";
        public const string BannerId = "YOUR_ADMOB_BANNER_ID";
        public const string InterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
        public const string Rewardedid = "YOUR_ADMOB_REWARDED_ID";
    }
}
