namespace IXVEVO.TouchpointAnalyticsClient.Commons.Utils
{
    using System.Diagnostics;
    using Properties;

    /// <summary>Writes to the Windows event log</summary>
    public static class EventLogUtils
    {
        private const string Source = "TouchpointAnalyticsClient";

        /// <summary>Writes the message to the Application log with the code as its id</summary>
        public static void WriteEntryInEvents(string message, EventLogEntryType entryType, WindowsEventCodes code)
        {
            if (!EventLog.SourceExists(Source)) { EventLog.CreateEventSource(Source, "Application"); }
            EventLog.WriteEntry(Source, message, entryType, (int)code);
        }
    }
}
