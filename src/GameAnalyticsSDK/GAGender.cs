/*
 * Gender values for GameAnalytics; Undefined is the zero default value.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
