namespace IXVEVO.TouchpointAnalyticsClient.Commons.Json
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;

    /// <summary>Writes dates as UTC text and reads them back as local time</summary>
    public class TouchpointAnalyticsClientDateTimeConverter : JsonConverter
    {
        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value == null ? null : ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The reader may hand over the text or a DateTime it already parsed.
            return reader.Value == null ? (DateTime?)null : Convert.ToDateTime(reader.Value, CultureInfo.InvariantCulture).ToLocalTime();
        }
    }
}
