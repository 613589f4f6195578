// Stand-ins for the analytics SDK (GameAnalytics), the device haptics plug-in (TapticManager), the
// alert plug-in's Alert type, and the namespaces that the scripts only name in `using` lines.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");
    }
}

public static class TapticManager
{
    public static void Impact(ImpactFeedback feedback) => Debug.Log("Taptic: impact " + feedback);
    public static void Notification(NotificationFeedback feedback) => Debug.Log("Taptic: notification " + feedback);
}

namespace PaperPlaneTools { public class Alert { } }

namespace Facebook.Unity { internal static class Placeholder { } }
namespace PresageStudio { internal static class Placeholder { } }
namespace GoogleMobileAds { internal static class Placeholder { } }
namespace GoogleMobileAds.Api { internal static class Placeholder { } }
namespace VoodooSauceInternal { internal static class Placeholder { } }
