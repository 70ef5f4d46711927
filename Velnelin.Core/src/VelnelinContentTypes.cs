namespace Velnelin.Core
{
	/// <summary>
	/// Provides content types for supported Velnelin types.
	/// </summary>
	public static class VelnelinContentTypes
	{
		/// <summary>
		/// Gets a content type for the Velnelin message.
		/// </summary>
		public static readonly IContentType Message = new ContentType("velnelin/message", "", "");

		/// <summary>
		/// Gets a content type for the Velnelin document.
		/// </summary>
		public static readonly IContentType Document = new ContentType("velnelin/document", "", "");

		/// <summary>
		/// Gets a content type for the Velnelin folder.
		/// </summary>
		public static readonly IContentType Folder = new ContentType("velnelin/folder", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin link.
		/// </summary>
		public static readonly IContentType Link = new ContentType("velnelin/link", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin contact.
		/// </summary>
		public static readonly IContentType Contact = new ContentType("velnelin/contact", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin user.
		/// </summary>
		public static readonly IContentType User = new ContentType("velnelin/user", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin category.
		/// </summary>
		public static readonly IContentType Category = new ContentType("velnelin/category", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin categories.
		/// </summary>
		public static readonly IContentType Categories = new ContentType("velnelin/categories", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic.
		/// </summary>
		public static readonly IContentType Topic = new ContentType("velnelin/topic", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topics.
		/// </summary>
		public static readonly IContentType Topics = new ContentType("velnelin/topics", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic event descriptor.
		/// </summary>
		public static readonly IContentType TopicEventDescriptor = new ContentType("velnelin/topic/event/descriptor", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic event item descriptor.
		/// </summary>
		public static readonly IContentType TopicEventItemDescriptor = new ContentType("velnelin/topic/event/item/descriptor", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic event item field descriptor.
		/// </summary>
		public static readonly IContentType TopicEventItemFieldDescriptor = new ContentType("velnelin/topic/event/item/field/descriptor", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic event.
		/// </summary>
		public static readonly IContentType TopicEvent = new ContentType("velnelin/topic/event", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin topic event item.
		/// </summary>
		public static readonly IContentType TopicEventItem = new ContentType("velnelin/topic/event/item", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin document topic event.
		/// </summary>
		public static readonly IContentType TopicDocumentEvent = new ContentType("velnelin/topic/document-event", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin rule.
		/// </summary>
		public static readonly IContentType Rule = new ContentType("velnelin/rule", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin rule template.
		/// </summary>
		public static readonly IContentType RuleTemplate = new ContentType("velnelin/rule/template", "", "");

		/// <summary>
		///	Gets a content type for the Velnelin update event state.
		/// </summary>
		public static readonly IContentType UpdateEventState = new ContentType("velnelin/content/update-event-state", "", "");
	}
}
