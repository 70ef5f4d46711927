/*
 * The enumerable field values of an event item. The indexer reads or writes a value's string by
 * field descriptor, and Add appends a whole field.
 */
namespace Velnelin.Core {
	using System.Collections.Generic;

	public interface ITopicEventItemFieldCollection : IEnumerable<ITopicEventItemField> {
		int Count { get; }
		string this[ITopicEventItemFieldDescriptor field] { get; set; }
		void Add(ITopicEventItemField fieldValue);
	}
}
