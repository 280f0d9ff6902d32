namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    using System;
    using Json;
    using Newtonsoft.Json;

    /// <summary>A record harvested by a provider</summary>
    public abstract class DataClass
    {
        /// <summary>The version of the record's layout</summary>
        [JsonProperty("0")]
        public abstract string ClassVersion { get; }

        /// <summary>When the record was taken</summary>
        [JsonProperty("1")]
        [JsonConverter(typeof(TouchpointAnalyticsClientDateTimeConverter))]
        public abstract DateTime DateTime { get; set; }
    }
}
