/*
 * Searches e-mail. Its one template offers the message search fields; the persistence provider
 * runs the search (IMessageDataProvider.Search). The quick search box fills the first condition
 * (the text of the message) and "related messages" the second to last (In reply to), so the
 * order of the conditions is kept.
 */
using System;

using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	public sealed class EmailSearchProvider : SearchProviderBase
	{
		public EmailSearchProvider()
			: base(new Guid("{6f3c1d52-2a8e-4b7f-9d35-0c1e8a4b7e21}"), "EmailSearchProvider", "Searches e-mail messages")
		{
			AddSupportedType(typeof(IMessage));

			template_ = new SearchTemplate(this, TemplateId, typeof(IMessage), "E-mail",
				"New e-mail search", "Finds e-mail messages by text, sender, recipients, dates and more");
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a11}", MessageSearchFields.AggregateText, "Text", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a12}", MessageSearchFields.DateSent, "Sent", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a13}", MessageSearchFields.DateReceived, "Received", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a14}", MessageSearchFields.AggregateSender, "From", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a15}", MessageSearchFields.AggregateRecipients, "To, Cc or Bcc", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a16}", MessageSearchFields.Subject, "Subject", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a17}", MessageSearchFields.HasAttachments, "Has attachments", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a18}", MessageSearchFields.AttachmentSize, "Attachment size", false);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a19}", MessageSearchFields.IsUnread, "Unread", true);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a1a}", MessageSearchFields.Folders, "Folders", false);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a1b}", MessageSearchFields.InResponseTo, "In reply to", false);
			template_.AddCondition("{a1d0b7c4-3e52-4f1a-8b61-2c9e4d7f0a1c}", MessageSearchFields.Color, "Colour", false);
		}

		public override ISearchTemplate GetTemplate(Type type)
		{
			return (type == typeof(IMessage)) ? template_ : null;
		}

		public override ISearchTemplate GetTemplate(Guid id)
		{
			return (id == TemplateId) ? template_ : null;
		}

		/// <summary>
		/// The messages the search finds, as an IMessageCollection.
		/// </summary>
		public override ISearchResult Execute(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");
			IMessageDataProvider messages = Context.GetDataProviderFor<IMessageDataProvider>(typeof(IMessage));
			return new SearchResult(search, messages.Search(search));
		}

		private static readonly Guid TemplateId = new Guid("{3b8e5a90-71c2-4d4e-a6f3-5e0d2c9b1f40}");

		private readonly SearchTemplate template_;
	}
}
