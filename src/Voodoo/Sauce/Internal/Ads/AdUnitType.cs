/*
 * Ad unit kinds with fixed values: Banner 0, Interstitial 1, RewardedVideo 2.
 */
namespace Voodoo.Sauce.Internal.Ads {
    public enum AdUnitType {
        Banner = 0,
        Interstitial = 1,
        RewardedVideo = 2
    }
}
