namespace Velnelin.Core
{
    /// <summary>
    /// <see cref="T:Velnelin.Core.IContentRepository"/> for the <see cref="T:Velnelin.Core.ITopicEventItemFieldDescriptor"/> items.
    /// </summary>
    public sealed class TopicEventItemFieldDescriptorRepository : ContentRepositoryBase<ITopicEventItemFieldDescriptor>, ITopicEventItemFieldDescriptorRepository
    {   
		#region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicEventItemFieldDescriptorRepository"/> class.
        /// </summary>
        /// <param name="repository">The <see cref="IContentMetaDataRepository"/> object used to resolve the descriptors.</param>
        public TopicEventItemFieldDescriptorRepository(IContentMetaDataRepository repository) : base(repository)
		{
		}
		#endregion
    }
}
