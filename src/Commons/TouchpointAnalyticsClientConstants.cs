/*
 * Holds a single registry subkey path as a constant for the client.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    /// <summary>Constants of the client</summary>
    public static class TouchpointAnalyticsClientConstants
    {
        public const string MellaDorRegistryPath = @"SOFTWARE\MellaDor";
    }
}
