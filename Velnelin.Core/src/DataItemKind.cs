namespace Velnelin.Core {
	/// <summary>
	/// Used to enumerate known data item kinds.
	/// </summary>
	public enum DataItemKind {
		/// <summary>
		/// Represents a message item.
		/// </summary>
		Message,

		/// <summary>
		/// Represents a contact item.
		/// </summary>
		Contact,

		/// <summary>
		/// Represents a note item.
		/// </summary>
		Note,

		/// <summary>
		/// Represents a document item.
		/// </summary>
		Document,

		/// <summary>
		/// Represents a task item.
		/// </summary>
		Task,

		/// <summary>
		/// Represents a link item.
		/// </summary>
		Link,

		/// <summary>
		/// Represents a property item.
		/// </summary>
		Property,

		/// <summary>
		/// Represents an internal item.
		/// </summary>
		Internal,

		/// <summary>
		/// Represents a category item.
		/// </summary>
		Category,

		/// <summary>
		/// Represents a topic item.
		/// </summary>
		Topic,

		/// <summary>
		/// Represents a topic event descriptor item.
		/// </summary>
		TopicEventDescriptor,

		/// <summary>
		/// Represents a topic event item descriptor item.
		/// </summary>
		TopicEventItemDescriptor,
		
		/// <summary>
		/// Represents a topic event item field descriptor item.
		/// </summary>
		TopicEventItemFieldDescriptor,

		/// <summary>
		/// Represents a topic event item.
		/// </summary>
		TopicEvent,

		/// <summary>
		/// Represents a topic event field item.
		/// </summary>
		TopicEventItem,

		/// <summary>
		/// Represents a topic event item field item.
		/// </summary>
		TopicEventItemField,

		/// <summary>
		/// Represents a topic document event item.
		/// </summary>
		TopicDocumentEvent,

		/// <summary>
		/// Represents a rule item.
		/// </summary>
		Rule,

		/// <summary>
		/// Represents a rule template item.
		/// </summary>
		RuleTemplate,

		/// <summary>
		/// Represents a virtual search folder.
		/// </summary>
		VirtualSearchFolder,

		/// <summary>
		/// Represents a virtual search folder data item.
		/// </summary>
		VirtualSearchFolderData,

		/// <summary>
		/// Represents a folder item.
		/// </summary>
		Folder,

		/// <summary>
		/// Represents a user item.
		/// </summary>
		User
	}
}
