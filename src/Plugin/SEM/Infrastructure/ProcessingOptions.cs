using Plugin.SEM.Datastructures.Enums;

namespace Plugin.SEM.Infrastructure
{
    /// <summary>
    /// What the caller asks of the processing.
    /// </summary>
    public class ProcessingOptions
    {
        public VsVersion VsVersion { get; set; }
    }
}
