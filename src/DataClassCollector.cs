/*
 * Turns each new record a provider hands on into one line of standard output, one JSON object per
 * record.
 */
namespace IXVEVO.TouchpointAnalyticsClient
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Commons.Interfaces;
    using Commons.Objects;
    using Commons.Objects.Attributes;
    using Newtonsoft.Json;

    /// <summary>Writes each data class as one JSON line under its DataClassKey</summary>
    public class DataClassCollector : IDataClassCollector
    {
        /// <inheritdoc />
        public void Collect(DataClass dataClass)
        {
            // Every record type needs the attribute; without it the lookup gives null and this
            // line throws.
            var key = dataClass.GetType().GetCustomAttribute<DataClassKeyAttribute>().Key;
            Console.WriteLine(JsonConvert.SerializeObject(new Dictionary<string, DataClass> { { key, dataClass } }));
        }
    }
}
