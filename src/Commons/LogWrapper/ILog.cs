namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    /// <summary>A log</summary>
    public interface ILog
    {
        /// <summary>Logs an error</summary>
        void Error(string message);
    }
}
