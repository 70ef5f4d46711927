/*
 * One field value of a topic event item, held as a string, together with its descriptor.
 */
namespace Velnelin.Core {
	public interface ITopicEventItemField : IDataItem {
		ITopicEventItemFieldDescriptor Descriptor { get; }
		string Value { get; set; }
	}
}
