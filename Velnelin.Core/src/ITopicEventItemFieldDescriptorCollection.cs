/*
 * A read-only collection of field descriptors that also lets callers find one descriptor by its
 * name.
 */
namespace Velnelin.Core {
	using System.Collections.Generic;

	public interface ITopicEventItemFieldDescriptorCollection : IReadOnlyCollection<ITopicEventItemFieldDescriptor> {
		ITopicEventItemFieldDescriptor this[string name] { get; }
	}
}
