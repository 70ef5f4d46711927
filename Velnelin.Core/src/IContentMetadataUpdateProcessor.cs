namespace Velnelin.Core
{
    /// <summary>
    /// Registers channels, topics, their event descriptors and rules in the metadata repository.
    /// </summary>
    public interface IContentMetadataUpdateProcessor : IContentProcessor, IPlugin
    {
    }
}
