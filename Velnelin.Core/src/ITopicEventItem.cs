/*
 * One persistent item of a topic event, holding field values per field descriptor, a date and the
 * source message's id, plus TopicEventItemDirtyFlags bits.
 */
namespace Velnelin.Core {
	using System;

	public interface ITopicEventItem : INamedPersistentContent {
		TopicEventItemDirtyFlags DirtyFlags { get; set; }
		Guid SourceMessageId { get; }

		// Cached from descriptor
		string GroupKey { get; }
		ITopicEventItemDescriptor Descriptor { get; }

		// Payload
		ITopicEventItemFieldCollection FieldValues { get; }

		DateTime Date { get; }
	}
}
