namespace IXVEVO.TouchpointAnalyticsClient.Commons.Properties
{
    /// <summary>The ids of the client's entries in the event log</summary>
    public enum WindowsEventCodes
    {
        HARVESTING_HPIT_IMAGE_ERROR = 7150,
        HARVESTING_HPIT_IMAGE_DATETIME_NOT_RECOGNIZED = 7151
    }
}
