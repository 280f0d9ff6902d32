namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    using System;
    using Interfaces;
    using Properties;

    /// <summary>Harvests one kind of data class</summary>
    public abstract class Provider
    {
        /// <summary>The provider's name</summary>
        public abstract string Name { get; }

        /// <summary>The type of the data class it harvests</summary>
        public abstract Type DataClassType { get; }

        /// <summary>The event code its errors are reported with</summary>
        public abstract WindowsEventCodes DefaultErrorCode { get; }

        /// <summary>Harvests and hands on what is new</summary>
        public abstract void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector);

        /// <summary>Hands the data class on and keeps it when it differs from the last one kept</summary>
        protected void CollectIfNew(DataClass dataClass, ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector)
        {
            if (dataClass == null || dataClass.Equals(providerStateFile.Read(DataClassType))) { return; }
            dataClassCollector.Collect(dataClass);
            providerStateFile.Write(dataClass);
        }
    }
}
