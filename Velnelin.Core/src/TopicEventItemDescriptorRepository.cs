namespace Velnelin.Core
{
    /// <summary>
    /// Content repository for topic event item descriptors that cascades removal to their field
    /// descriptors.
    /// </summary>
    public sealed class TopicEventItemDescriptorRepository : ContentRepositoryBase<ITopicEventItemDescriptor>,
                                                             ITopicEventItemDescriptorRepository
    {
        #region Ctors/Dtor

        public TopicEventItemDescriptorRepository(IContentMetaDataRepository repository)
            : base(repository)
        {
        }

        #endregion

        #region ContentRepositoryBase<IEventItemDescriptor> overrides

        /// <remarks>
        /// Deletes the event item descriptor field descriptors related to the event item
        /// descriptor that's being removed.
        /// </remarks>
        protected override void OnRemoved(ITopicEventItemDescriptor eventItemDescriptor)
        {
            // Each field descriptor is removed by its string id; without this they would stay in
            // the field descriptor repository with no owning descriptor.
            foreach (ITopicEventItemFieldDescriptor fieldDesc in eventItemDescriptor.FieldDescriptors)
            {
                // remove the referring event item field descriptors
                Repository.TopicEventItemFieldDescriptors.RemoveById(Utility.IdToString(fieldDesc.DataId));
            }
        }

        #endregion
    }
}
