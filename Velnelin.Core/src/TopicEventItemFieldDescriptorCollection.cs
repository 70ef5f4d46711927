using System;
using System.Collections.Generic;

namespace Velnelin.Core {
  /// <summary>
  /// Represents a collection of data item field descriptors.
  /// </summary>
  public sealed class TopicEventItemFieldDescriptorCollection : ReadOnlyCollectionImpl<ITopicEventItemFieldDescriptor>, ITopicEventItemFieldDescriptorCollection {
    /// <summary>
    /// Name index kept in step with the collection through CollectionChanged, giving constant-time
    /// lookup by name.
    /// </summary>
    private Dictionary<string, ITopicEventItemFieldDescriptor> descriptors_;
    
    /// <summary>
    /// Initializes a new instance of the TopicEventItemFieldDescriptorCollection class.
    /// </summary>
    public TopicEventItemFieldDescriptorCollection()
      : base() {
      descriptors_ = new Dictionary<string, ITopicEventItemFieldDescriptor>();
      // Subscribed in the constructor so the index sees every change, including ones made by the
      // base class.
      CollectionChanged += new CollectionChangedEventHandler(OnCollectionChanged);
    }
    
    /// <summary>
    /// Finds the ITopicEventItemFieldDescriptor with the given name.
    /// </summary>
    /// <value>
    /// The ITopicEventItemFieldDescriptor instance or null if the collection doesn't contain
    /// such the specified descriptor.
    /// </value>
    public ITopicEventItemFieldDescriptor this[string name] {
      get {
        ITopicEventItemFieldDescriptor descriptor;
        // TryGetValue leaves descriptor null for an unknown name, so the indexer returns null
        // instead of throwing.
        descriptors_.TryGetValue(name, out descriptor);
        return descriptor;
      }  
    }
    
    private void OnCollectionChanged(object sender, CollectionChangedEventArgs e) {
      ITopicEventItemFieldDescriptor descriptor = e.Element as ITopicEventItemFieldDescriptor;
      switch (e.Action) {
      case CollectionChangedAction.Add:
        // Dictionary.Add throws on a duplicate name, so two descriptors sharing a name cannot both
        // be added.
        descriptors_.Add(descriptor.Name, descriptor);
        break;
      case CollectionChangedAction.Remove:
        descriptors_.Remove(descriptor.Name);
        break;
      // The index is cleared before a refresh; the elements that follow re-enter it through Add
      // notifications.
      case CollectionChangedAction.BeforeRefresh:
        descriptors_.Clear();
        break;
      // Any action not handled above throws, so a new action kind must be given a case here.
      default: throw new InvalidOperationException();
      }
    }
  }
}
