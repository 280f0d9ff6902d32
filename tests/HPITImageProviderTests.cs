/*
 * Runs the image provider against a registry and event log kept in a random temporary folder.
 * Tests fill the image key with SetImage, then run a provider either through Print, which captures
 * the JSON line the real collector writes, or through Collect, which keeps the records in a list.
 * Error text comes from a standard error writer swapped in for each test instance, and event log
 * entries are searched by id and message.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Commons.Interfaces;
    using Commons.Objects;
    using Commons.Properties;
    using DataClasses.HPITImage;
    using Microsoft.Win32;
    using Providers.HPITImage;
    using Xunit;

    /// <summary>Runs the provider against Mono's real registry and event log, in folders of its own</summary>
    public class HPITImageProviderTests
    {
        /// <summary>
        /// SetImage writes its three values here; one test deletes it.
        /// </summary>
        private const string Key = @"SOFTWARE\MellaDor\Image";
        /// <summary>
        /// Static, so every test in this run shares one random folder and thus one registry and
        /// event log.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// xUnit makes a new instance for each test, so each starts with a state file that does not
        /// exist yet.
        /// </summary>
        private readonly ProviderStateFile stateFile = new ProviderStateFile(Path.Combine(Folder, Path.GetRandomFileName()));
        private readonly StringWriter error = new StringWriter();

        /// <summary>
        /// Runs before the first instance, so both paths are set before any test runs.
        /// </summary>
        static HPITImageProviderTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "events"));
        }

        public HPITImageProviderTests()
        {
            // Log lines go to Console.Error when written, so they land here.
            Console.SetError(error);
        }

        [Fact]
        public void PrintsTheImageRecordFromTheRegistry()
        {
            SetImage("Image 03/04/2020 10:00:00", "2020-05-06", "1.2.3");
            var line = Print();
            // Key 7.15 holds class version 1.0; field 1 is the harvest time, which varies, so only
            // the text around it is checked.
            Assert.StartsWith("{\"7.15\":{\"0\":\"1.0\",\"1\":\"", line);
            // The install time is read day first: 03/04/2020 10:00 becomes 3 April, written as UTC
            // like field 4.
            Assert.EndsWith("\",\"2\":\"Image 03/04/2020 10:00:00\",\"3\":\"" + Utc(2020, 4, 3, 10, 0) + "\",\"4\":\"" + Utc(2020, 5, 6, 0, 0) + "\",\"5\":\"1.2.3\"}}" + Environment.NewLine, line);
        }

        [Fact]
        public void HandsOnOnlyWhatIsNew()
        {
            SetImage("Image 03/04/2020 10:00:00", "2020-05-06", "1.2.3");
            Assert.Contains("1.2.3", Print());
            // Same values as the kept record, so the second run hands on nothing.
            Assert.Equal("", Print());
            SetImage("Image 03/04/2020 10:00:00", "2020-05-06", "1.2.4");
            Assert.Contains("1.2.4", Print());
            Assert.Equal("", Print());
        }

        /// <summary>
        /// Read day first: "3/4/2020 1:05:00 P.M." gives 3 April 13:05; a tag with no date gives
        /// null without error.
        /// </summary>
        [Theory]
        [InlineData("Image 03/04/2020 10:00:00", "2020-04-03 10:00")]
        [InlineData("x 3/4/2020 1:05:00 P.M.", "2020-04-03 13:05")]
        [InlineData("Image", null)]
        public void ReadsTheInstallTimeDayFirst(string installTag, string installDateTime)
        {
            SetImage(installTag, "2020-05-06", "1.2.3");
            var image = Collect(new HPITImageProvider()).Single();
            Assert.Equal(installDateTime, image.InstallDateTime?.ToString("yyyy-MM-dd HH:mm"));
            Assert.Equal(new DateTime(2020, 5, 6), image.ReleaseDate);
            Assert.Equal("", error.ToString());
        }

        [Fact]
        public void WithoutTheImageKeyGivesTheDefaultRecord()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            var image = Collect(new HPITImageProvider()).Single();
            Assert.Equal("non-HPITImage; ; ; ", image.ToString());
        }

        /// <summary>
        /// Month 25 makes the first tag unreadable; "May 2020" is not a release date the provider
        /// reads.
        /// </summary>
        [Theory]
        [InlineData("Image 13/25/2020 10:00:00", "2020-05-06", "(installTag = Image 13/25/2020 10:00:00)")]
        [InlineData("Image 03/04/2020 10:00:00", "May 2020", "(releaseDate = May 2020)")]
        public void ReportsADateItCannotReadAndGoesOn(string installTag, string releaseDate, string value)
        {
            SetImage(installTag, releaseDate, "1.2.3");
            var image = Collect(new HPITImageProvider()).Single();
            // Only the field named in the reported value is null; the other date is still read.
            Assert.Equal(value.Contains("installTag"), image.InstallDateTime == null);
            Assert.Equal(value.Contains("releaseDate"), image.ReleaseDate == null);
            Assert.StartsWith("ERROR HPITImageProvider DateTime not recognized in HPITImageProvider " + value, error.ToString());
            Assert.True(Logged(WindowsEventCodes.HARVESTING_HPIT_IMAGE_DATETIME_NOT_RECOGNIZED, value));
            // The record was kept despite the report, so a second run with the same values hands
            // on nothing.
            Assert.Empty(Collect(new HPITImageProvider()));
        }

        [Fact]
        public void ReportsAFailedReadAndHandsOnNothing()
        {
            // The override throws; the provider reports it and neither hands on nor keeps a
            // record.
            Assert.Empty(Collect(new BrokenRegistryProvider()));
            Assert.Contains("Error fetching data in HPITImage: System.InvalidOperationException: broken", error.ToString());
            Assert.True(Logged(WindowsEventCodes.HARVESTING_HPIT_IMAGE_ERROR, "broken"));
            Assert.Null(stateFile.Read(typeof(HPITImageDataClass)));
        }

        private static void SetImage(string installTag, string releaseDate, string version)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("InstallTag", installTag);
                key.SetValue("ReleaseDate", releaseDate);
                key.SetValue("Version", version);
            }
        }

        private static string Utc(int year, int month, int day, int hour, int minute)
        {
            // Converts from this machine's local zone, as the converter does, so the expected text
            // holds in any time zone.
            return new DateTime(year, month, day, hour, minute, 0).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        private static bool Logged(WindowsEventCodes code, string text)
        {
            return new EventLog("Application").Entries.Cast<EventLogEntry>().Any(entry => entry.InstanceId == (long)code && entry.Message.Contains(text));
        }

        private string Print()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            new HPITImageProvider().CollectNewDataClasses(stateFile, new DataClassCollector());
            return output.ToString();
        }

        private List<HPITImageDataClass> Collect(HPITImageProvider provider)
        {
            var collected = new Collected();
            provider.CollectNewDataClasses(stateFile, collected);
            return collected.Cast<HPITImageDataClass>().ToList();
        }

        private class Collected : List<DataClass>, IDataClassCollector
        {
            public void Collect(DataClass dataClass) { Add(dataClass); }
        }

        private class BrokenRegistryProvider : HPITImageProvider
        {
            protected override string ReadRegistryValue(string valueName, string detectedSubkey)
            {
                throw new InvalidOperationException("broken");
            }
        }
    }
}
