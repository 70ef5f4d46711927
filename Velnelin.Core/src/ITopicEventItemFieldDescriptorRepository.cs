/*
 * An enumerable store of topic event item field descriptors with lookup and removal by string id.
 */
namespace Velnelin.Core {

	using System.Collections.Generic;

	public interface ITopicEventItemFieldDescriptorRepository : IEnumerable<ITopicEventItemFieldDescriptor> {
		ITopicEventItemFieldDescriptor GetById(string id);
		void RemoveById(string id);
	}
}
