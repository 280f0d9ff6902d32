namespace IXVEVO.TouchpointAnalyticsClient.DataClasses.HPITImage
{
    using System;
    using Commons.Json;
    using Commons.Objects;
    using Commons.Objects.Attributes;
    using Newtonsoft.Json;

    /// <summary>Contains metadata about the installed IT image</summary>
    [DataClassKey("7.15")]
    public class HPITImageDataClass : DataClass
    {
        /// <inheritdoc />
        public override string ClassVersion { get { return "1.0"; } }

        /// <inheritdoc />
        public override DateTime DateTime { get; set; }

        /// <summary>Returns the attributes of a image.</summary>
        [JsonProperty("2")]
        public string InstallTag { get; set; }

        /// <summary>Returns the Image install Date Time available.</summary>
        [JsonProperty("3")]
        [JsonConverter(typeof(TouchpointAnalyticsClientDateTimeConverter))]
        public DateTime? InstallDateTime { get; set; }

        /// <summary>Returns the Image release Date available.</summary>
        [JsonProperty("4")]
        [JsonConverter(typeof(TouchpointAnalyticsClientDateTimeConverter))]
        public DateTime? ReleaseDate { get; set; }

        /// <summary>Returns the image version available.</summary>
        [JsonProperty("5")]
        public string ImageVersion { get; set; }

        /// <summary>Creates a string with the information of this class</summary>
        /// <returns>A string with the information of this object</returns>
        public override string ToString()
        {
            // Null dates and a null tag or version show up as empty text between the separators.
            return InstallTag + "; " + InstallDateTime + "; " + ReleaseDate + "; " + ImageVersion;
        }

        /// <summary>Checks if the other object is equal</summary>
        /// <param name="other">The other object, may be the same</param>
        /// <returns>If the other object is the same as this object</returns>
        protected bool Equals(HPITImageDataClass other)
        {
            // The record's DateTime is left out, so two reads taken at different times with the
            // same image values compare equal. Two null dates count as equal.
            return string.Equals(InstallTag, other.InstallTag) && InstallDateTime.Equals(other.InstallDateTime) && ReleaseDate.Equals(other.ReleaseDate) && string.Equals(ImageVersion, other.ImageVersion);
        }

        /// <summary>Checks if the other object is equal</summary>
        /// <param name="obj">The other object, may be the same</param>
        /// <returns>If the other object is the same as this object</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Only the exact same type can be equal, so a subclass instance never equals this
            // class.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((HPITImageDataClass)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = InstallTag != null ? InstallTag.GetHashCode() : 0;
                // Keep this in step with Equals: the same four fields, with DateTime left out.
                // Unchecked lets the multiply by 397 wrap on overflow instead of throwing.
                hashCode = (hashCode * 397) ^ InstallDateTime.GetHashCode();
                hashCode = (hashCode * 397) ^ ReleaseDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (ImageVersion != null ? ImageVersion.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
