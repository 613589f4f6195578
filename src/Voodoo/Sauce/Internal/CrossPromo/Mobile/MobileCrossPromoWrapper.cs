using Voodoo.Sauce.Internal.CrossPromo.Models;

namespace Voodoo.Sauce.Internal.CrossPromo.Mobile
{
    internal static class MobileCrossPromoWrapper
    {
#if UNITY_EDITOR || UNITY_EDITOR_OSX
        public static bool IsAppInstalled(GameToPromote game)
        {
            return false;
        }
#elif ((UNITY_IOS) && !UNITY_EDITOR && !UNITY_EDITOR_OSX)
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern bool isAppInstalled(string schemes);

        public static bool IsAppInstalled(GameToPromote game)
        {
            return isAppInstalled(game.cf_bundle_url_schemes);
        }
#elif (UNITY_ANDROID) && !UNITY_EDITOR && !UNITY_EDITOR_OSX
        public static bool IsAppInstalled(GameToPromote game)
        {
            if (UnityEngine.Debug.isDebugBuild || UnityEngine.Application.isEditor)
            {
                return false;
            }

            var packageManager = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<UnityEngine.AndroidJavaObject>("currentActivity")
                .Call<UnityEngine.AndroidJavaObject>("getPackageManager");
            try
            {
                var intent = packageManager.Call<UnityEngine.AndroidJavaObject>("getLaunchIntentForPackage", game.bundle_id);

                return intent != null;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
#else
        public static bool IsAppInstalled(global::Voodoo.Sauce.Internal.CrossPromo.Models.GameToPromote game)
        {
            return false;
        }
#endif
    }
}
