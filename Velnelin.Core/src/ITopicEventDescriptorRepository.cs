/*
 * An enumerable store of topic event descriptors with lookup and removal by string id.
 */
namespace Velnelin.Core {

	using System.Collections.Generic;

	public interface ITopicEventDescriptorRepository : IEnumerable<ITopicEventDescriptor> {
		ITopicEventDescriptor GetById(string id);
		void RemoveById(string id);
	}
}
