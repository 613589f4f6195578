/*
 * Resource flow direction, Source or Sink; Undefined is the zero default.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
}
