/*
 * Reads image metadata from values under an Image subkey of a registry path in the local machine
 * hive and hands the result to CollectIfNew with the state file and collector. FetchNewValue
 * starts from a default record with InstallTag "non-HPITImage", no dates and an empty version when
 * Version is missing. Only when an InstallTag value exists does it take over that tag, pull an
 * install timestamp out of it and parse the ReleaseDate value. A date that fails to parse is
 * logged with its own event code and stays null, while the rest of the record is still returned.
 * ReadRegistryValue is virtual, so a subclass can override where values come from.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Providers.HPITImage
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Commons;
    using Commons.Interfaces;
    using Commons.LogWrapper;
    using Commons.Objects;
    using Commons.Properties;
    using Commons.Utils;
    using DataClasses.HPITImage;
    using Microsoft.Win32;

    /// <summary>Provider associated with the HPITImagecollection</summary>
    public class HPITImageProvider : Provider
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(HPITImageProvider));
        /// <inheritdoc />
        public override string Name { get { return "HPITImage"; } }

        /// <inheritdoc />
        public override Type DataClassType { get { return typeof(HPITImageDataClass); } }

        /// <inheritdoc />
        public override WindowsEventCodes DefaultErrorCode { get { return WindowsEventCodes.HARVESTING_HPIT_IMAGE_ERROR; } }
        /// <summary>
        /// Root hive used for every registry read made by ReadRegistryValue.
        /// </summary>
        private RegistryKey REGISTRY_ROOTKEY = Registry.LocalMachine;
        /// <summary>
        /// Day-first formats with one or two digit day, month and hour, in 24-hour or 12-hour form;
        /// for example "5/3/2020 9:07:45 PM" matches "d/M/yyyy h:mm:ss tt".
        /// </summary>
        protected static readonly string[] DATE_FORMATS_INSTALL_DATETIME =
        {
            "dd/MM/yyyy HH:mm:ss", "d/M/yyyy HH:mm:ss", "dd/MM/yyyy H:mm:ss", "d/M/yyyy H:mm:ss",
            "dd/MM/yyyy hh:mm:ss tt", "d/M/yyyy hh:mm:ss tt", "dd/MM/yyyy h:mm:ss tt", "d/M/yyyy h:mm:ss tt"
        };
        /// <summary>
        /// Year-first release dates with padded or unpadded parts, such as "2021-4-9" matching
        /// "yyyy-M-d".
        /// </summary>
        protected static readonly string[] DATE_FORMATS_RELEASE_DATE = { "yyyy-MM-dd", "yyyy-M-d" };

        /// <inheritdoc />
        public override void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector)
        {
            HPITImageDataClass HPITImage = null;
            try
            {
                HPITImage = FetchNewValue();
            }
            catch (Exception e)
            {
                var msg = $"Error fetching data in HPITImage: {e}";
                EventLogUtils.WriteEntryInEvents(msg, EventLogEntryType.Error, DefaultErrorCode);
                LOG.Error(msg);
            }

            // Runs even when fetching threw, in which case it receives null.
            CollectIfNew(HPITImage, providerStateFile, dataClassCollector);
        }

        private HPITImageDataClass FetchNewValue()
        {
            string detectedSubkey = TouchpointAnalyticsClientConstants.MellaDorRegistryPath + @"\Image";
            // The version is read whether or not an InstallTag exists.
            var hpImage = new HPITImageDataClass
            {
                DateTime = DateTime.Now,
                InstallTag = "non-HPITImage",
                InstallDateTime = null,
                ReleaseDate = null,
                ImageVersion = ReadRegistryValue("Version", detectedSubkey) ?? ""
            };

            //try to collect the HPIT Image values
            string installTagValue = ReadRegistryValue("InstallTag", detectedSubkey);
            if (installTagValue != null)
            {
                hpImage.InstallTag = installTagValue;
                // Finds a timestamp inside the longer tag text, with an optional designator made
                // of A, P, M and dots such as "P.M.".
                Regex regexInstallTag = new Regex(@"\d{1,2}/\d{1,2}/\d{4} \d{1,2}:\d{2}:\d{2}( [AaPpMm\.]{2,4})?");
                try
                {
                    Match matchInstallTag = regexInstallTag.Match(installTagValue);
                    if (matchInstallTag.Success)
                    {
                        // A tag with no timestamp match leaves InstallDateTime null without
                        // logging.
                        hpImage.InstallDateTime = ParseDateTime(matchInstallTag.Value, DATE_FORMATS_INSTALL_DATETIME);
                    }
                }
                catch (Exception e)
                {
                    var msg = string.Format("DateTime not recognized in HPITImageProvider (installTag = {0}): {1}", installTagValue, e.ToString());
                    EventLogUtils.WriteEntryInEvents(msg, EventLogEntryType.Error, WindowsEventCodes.HARVESTING_HPIT_IMAGE_DATETIME_NOT_RECOGNIZED);
                    LOG.Error(msg);
                }

                // Declared outside the try so the catch message can include the raw value that
                // failed.
                string releaseDateValue = null;

                try
                {
                    releaseDateValue = ReadRegistryValue("ReleaseDate", detectedSubkey);
                    if (releaseDateValue != null)
                    {
                        hpImage.ReleaseDate = ParseDateTime(releaseDateValue, DATE_FORMATS_RELEASE_DATE);
                    }
                }
                catch (Exception e)
                {
                    var msg = string.Format("DateTime not recognized in HPITImageProvider (releaseDate = {0}): {1}", releaseDateValue, e.ToString());
                    EventLogUtils.WriteEntryInEvents(msg, EventLogEntryType.Error, WindowsEventCodes.HARVESTING_HPIT_IMAGE_DATETIME_NOT_RECOGNIZED);
                    LOG.Error(msg);
                }
            }

            return hpImage;
        }

        protected DateTime ParseDateTime(string dateTime, string[] dateFormats)
        {
            // Dots are removed first so a designator like "P.M." becomes "PM" for the tt pattern;
            // if no format matches, ParseExact throws a FormatException, which the callers catch
            // and log.
            return DateTime.ParseExact(dateTime.Replace(".", ""), dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
        }

        protected virtual string ReadRegistryValue(string valueName, string detectedSubkey)
        {
            return RegistryUtils.ReadValue(REGISTRY_ROOTKEY, detectedSubkey, valueName);
        }
    }
}
