namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    using System;
    using System.IO;
    using Newtonsoft.Json;

    /// <summary>Keeps the last data class a provider handed on, as JSON in a file</summary>
    public class ProviderStateFile
    {
        private readonly string path;

        public ProviderStateFile(string path) { this.path = path; }

        /// <summary>The last data class kept, or null</summary>
        public DataClass Read(Type dataClassType)
        {
            return File.Exists(path) ? (DataClass)JsonConvert.DeserializeObject(File.ReadAllText(path), dataClassType) : null;
        }

        /// <summary>Keeps the data class</summary>
        public void Write(DataClass dataClass)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(dataClass));
        }
    }
}
