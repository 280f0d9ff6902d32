namespace IXVEVO.TouchpointAnalyticsClient
{
    using Commons.Objects;
    using Providers.HPITImage;

    /// <summary>Runs the providers once and writes what is new to standard output</summary>
    public static class Program
    {
        public static void Main()
        {
            var provider = new HPITImageProvider();
            provider.CollectNewDataClasses(new ProviderStateFile(provider.Name + ".json"), new DataClassCollector());
        }
    }
}
