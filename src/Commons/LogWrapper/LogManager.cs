namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    using System;

    /// <summary>Gives the logs, which write to standard error</summary>
    public static class LogManager
    {
        /// <summary>The log of a type</summary>
        public static ILog GetLogger(Type type)
        {
            return new Log(type);
        }

        private class Log : ILog
        {
            private readonly Type type;

            public Log(Type type) { this.type = type; }

            public void Error(string message)
            {
                Console.Error.WriteLine("ERROR " + type.Name + " " + message);
            }
        }
    }
}
