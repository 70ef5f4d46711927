/*
 * An event of a topic: a named group of topic event items, described by a topic event descriptor
 * and covering a period. The items live in the inherited Contents and are seen through Items.
 * Changes to the name, description, descriptor, period or source message mark the core part dirty,
 * a change of message state marks the message state dirty and a change to the items marks the
 * items dirty; any dirty part also raises the base Dirty flag. TransientParent is kept by the
 * owning RichTopic when the event is added to or removed from its events.
 */
using System;
using System.Drawing;

namespace Velnelin.Core
{
	public class TopicEvent : NamedPersistentContentGroupBase, ITopicEvent
	{
		public TopicEvent(TopicEventFlags eventFlags, string name, string description, string groupKey)
			: base(DataItemKind.TopicEvent, VelnelinContentTypes.TopicEvent, name, description)
		{
			eventFlags_ = eventFlags;
			groupKey_ = groupKey;
			messageState_ = MessageState.Unread;
			items_ = new TopicEventItemCollection(Contents);
			items_.CollectionChanged += new CollectionChangedEventHandler(OnItemsChanged);
		}


		public TopicEventFlags EventFlags
		{
			get { return eventFlags_; }
		}

		public string GroupKey
		{
			get { return groupKey_; }
		}

		public TopicEventDirtyFlags DirtyFlags
		{
			get { return dirtyFlags_; }
			set
			{
				dirtyFlags_ = value;
				if (dirtyFlags_ != TopicEventDirtyFlags.None)
					Flags |= DataItemFlags.Dirty;
			}
		}

		public ITopicEventDescriptor Descriptor
		{
			get { return descriptor_; }
			set
			{
				descriptor_ = value;
				DirtyFlags |= TopicEventDirtyFlags.Core;
			}
		}

		public ITopicEventItemCollection Items
		{
			get { return items_; }
		}

		public IPeriod Period
		{
			get { return period_; }
			set
			{
				period_ = value;
				DirtyFlags |= TopicEventDirtyFlags.Core;
			}
		}

		public MessageState MessageState
		{
			get { return messageState_; }
			set
			{
				messageState_ = value;
				DirtyFlags |= TopicEventDirtyFlags.MessageState;
			}
		}

		/// <summary>
		/// The image of the descriptor; an event made from a message shows the image its message
		/// descriptor holds for the event's message state.
		/// </summary>
		public Image Image
		{
			get
			{
				if (descriptor_ == null)
					return null;
				Velnelin.Core.Topics.TopicEventMessageDescriptor messageDescriptor = descriptor_.MessageDescriptor;
				if (messageDescriptor == null)
					return descriptor_.Image;
				switch (messageState_)
				{
					case MessageState.Read: return messageDescriptor.ReadImage;
					case MessageState.Sent: return messageDescriptor.SentImage;
					case MessageState.Replied: return messageDescriptor.RepliedImage;
					case MessageState.Forwarded: return messageDescriptor.ForwardedImage;
					default: return messageDescriptor.Image;
				}
			}
		}

		public Guid SourceMessageId
		{
			get { return sourceMessageId_; }
			set
			{
				sourceMessageId_ = value;
				DirtyFlags |= TopicEventDirtyFlags.Core;
			}
		}

		public ITopic TransientParent
		{
			get { return transientParent_; }
			internal set { transientParent_ = value; }
		}


		protected override void OnNameDescriptionChanged()
		{
			base.OnNameDescriptionChanged();
			DirtyFlags |= TopicEventDirtyFlags.Core;
		}

		private void OnItemsChanged(object sender, CollectionChangedEventArgs e)
		{
			DirtyFlags |= TopicEventDirtyFlags.Items;
		}


		TopicEventFlags eventFlags_;
		string groupKey_;
		TopicEventDirtyFlags dirtyFlags_;
		ITopicEventDescriptor descriptor_;
		TopicEventItemCollection items_;
		IPeriod period_;
		MessageState messageState_;
		Guid sourceMessageId_;
		ITopic transientParent_;
	}
}
