namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    using Objects;

    /// <summary>Receives the data classes that the providers hand on</summary>
    public interface IDataClassCollector
    {
        /// <summary>Takes a new data class</summary>
        void Collect(DataClass dataClass);
    }
}
