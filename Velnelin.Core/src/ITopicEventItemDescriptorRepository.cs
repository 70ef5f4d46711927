/*
 * An enumerable store of topic event item descriptors with lookup and removal by string id.
 */
namespace Velnelin.Core {

	using System.Collections.Generic;

	public interface ITopicEventItemDescriptorRepository : IEnumerable<ITopicEventItemDescriptor> {
		ITopicEventItemDescriptor GetById(string id);
		void RemoveById(string id);
	}
}
