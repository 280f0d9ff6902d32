namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes
{
    using System;

    /// <summary>The key a data class is sent under</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataClassKeyAttribute : Attribute
    {
        public DataClassKeyAttribute(string key) { Key = key; }

        public string Key { get; }
    }
}
