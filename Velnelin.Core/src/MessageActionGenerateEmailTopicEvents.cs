/*
 * Execute in the base class checks the content and context, then OnExecute looks up the configured
 * item descriptor in the metadata repository plugin. It builds the event and its item from the
 * date, name and state helpers, and AddItemFields writes the fields through SetField. OnExecute
 * then adds the event to the context, sets the Categorized flag and saves the message through the
 * message provider. The item descriptor id, the message descriptor and handleAs_ make up the rule
 * state, which Serialize and Deserialize read and write by position. The two plugin references are
 * looked up on first use and kept for later runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Velnelin.Core.Configuration;
using Velnelin.Core.Topics;

namespace Velnelin.Core
{
   /// <summary>
   /// This rule action turns the message it runs on into a topic event with a single item on the
   /// given topic event item descriptor. The message descriptor says how the event is named and
   /// which message fields the item carries.
   /// </summary>
   public sealed class MessageActionGenerateEmailTopicEvents
      : MessageActionBase
   {
      /// <summary>
      /// Says which message state the generated event gets. Default takes it from the message
      /// (sent, read or unread); Replied and Forwarded are used by the correlation rules that
      /// follow replies to and forwards of a message.
      /// </summary>
      public enum HandleAs
      {
         /// <summary>
         /// Serialize stores the member name and Deserialize parses it back, so renaming a member
         /// breaks rules already saved; the numbers are never written.
         /// </summary>
         Default = 0,
         Replied = 1,
         Forwarded = 2
      }

      #region Instance Constructors and Initialization

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateEmailTopicEvents class.
      /// </summary>
      public MessageActionGenerateEmailTopicEvents()
         : base(new Guid("34a9c4aa-1f36-48bc-9fd0-99975601b1f5"),
         "MessageActionGenerateEmailTopicEvents",
         "show the message as | a topic event |")
      {
         // A default descriptor is set so that EventMessageDescriptor is never null, but the item
         // descriptor id stays null, so OnExecute throws until an id is set or deserialized.
         messageDescriptor_ = new TopicEventMessageDescriptor();
         handleAs_ = HandleAs.Default;
      }

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateEmailTopicEvents class.
      /// </summary>
      public MessageActionGenerateEmailTopicEvents(Guid topicEventItemDescriptorId, TopicEventMessageDescriptor messageDescriptor)
         : this(topicEventItemDescriptorId, messageDescriptor, HandleAs.Default)
      {
      }

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateEmailTopicEvents class.
      /// </summary>
      public MessageActionGenerateEmailTopicEvents(Guid topicEventItemDescriptorId, TopicEventMessageDescriptor messageDescriptor, HandleAs handleAs)
         : this()
      {
         // The Guid is stored in the string form that OnExecute looks up and Serialize writes.
         TopicEventItemDescriptorId = Utility.IdToString(topicEventItemDescriptorId);
         // Assigning through the property means a null descriptor throws here.
         EventMessageDescriptor = messageDescriptor;
         handleAs_ = handleAs;
      }

      #endregion

      #region Overrides

      /// <summary>
      /// The prototype starts with default state; the descriptor id, message descriptor and
      /// handleAs_ of this instance are not carried over.
      /// </summary>
      protected override IRuleAction CreateConcretePrototype()
      {
         return new MessageActionGenerateEmailTopicEvents();
      }

      #endregion

      #region Properties

      /// <summary>
      /// A null value means the id is unset; the setter checks nothing, so an unknown id is only
      /// found when OnExecute runs.
      /// </summary>
      public string TopicEventItemDescriptorId
      {
         get
         {
            return topicEventItemDescriptorId_;
         }

         set
         {
            topicEventItemDescriptorId_ = value;
         }
      }

      public TopicEventMessageDescriptor EventMessageDescriptor
      {
         get
         {
            return messageDescriptor_;
         }

         set
         {
            // Null is rejected because GetEventName, AddItemFields and Serialize use the
            // descriptor without checking it.
            Utility.EnsureNotNull(value, "messageDescriptor");
            messageDescriptor_ = value;
         }
      }

      #endregion

      /// <summary>
      /// Makes one topic event with a single item from the message, hands it to the context and
      /// marks the message categorized.
      /// </summary>
      protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
      {
         // mail is null when the message is not the concrete Message class; every Has* guard below
         // then counts as true and the value is read directly.
         Utility.EnsureConvertible<IMessage>(content, "content");
         IMessage message = content as IMessage;
         Message mail = message as Message;

         // OnExecute throws InvalidOperationException when the id is unset or the repository does
         // not know it.
         if (topicEventItemDescriptorId_ == null)
         {
            throw new InvalidOperationException();
         }
         ITopicEventItemDescriptor ied = MetaData.TopicEventItemDescriptors.GetById(topicEventItemDescriptorId_);
         if (ied == null)
         {
            throw new InvalidOperationException();
         }
         // The event takes its descriptor from the item descriptor, so the event and its single
         // item always match.
         ITopicEventDescriptor ed = ied.EventDescriptor;

         // SystemGenerated is always set; HasAttachments is added only when the message is a
         // concrete Message that reports attachments.
         TopicEventFlags kind = TopicEventFlags.SystemGenerated;
         if (mail != null && mail.HasAttachments)
         {
            kind |= TopicEventFlags.HasAttachments;
         }

         DateTime date = GetMessageDate(message, mail);
         string name = GetEventName(message, mail);
         // The event and its item share this group key, which is the message's data id as a
         // string.
         string groupKey = Utility.IdToString(message.DataId);

         TopicEvent temp = new TopicEvent(kind, name, string.Empty, groupKey);
         temp.Descriptor = ed;
         // The period starts and ends at the same moment, the message date.
         temp.Period = new Period(date, date);
         temp.MessageState = GetMessageState(message);
         temp.SourceMessageId = message.DataId;

         TopicEventItem tei = new TopicEventItem(ied, name, string.Empty);
         tei.GroupKey = groupKey;
         tei.Date = date;
         tei.SourceMessageId = message.DataId;

         AddItemFields(tei, message, mail);

         temp.Items.Add(tei);

         ((IContentProcessorContext)context).Add(temp);

         // The event has already been added to the context before the message is saved, so a
         // failing save leaves the event in place.
         message.MessageFlags |= MessageFlags.Categorized;
         message.DirtyFlags |= MessageDirtyFlags.MessageFlags;
         ((ITypedDataProvider<IMessage, IMessageCollection>)MessageProvider).Save(message);
      }

      #region Private Helper Methods

      private MessageState GetMessageState(IMessage message)
      {
         // An explicit Replied or Forwarded setting wins over whatever the message flags say.
         switch (handleAs_)
         {
            case HandleAs.Replied:
               return MessageState.Replied;
            case HandleAs.Forwarded:
               return MessageState.Forwarded;
         }
         MessageFlags flags = message.MessageFlags;
         // The checks go in order of precedence, so a message flagged both Sent and Replied
         // reports Sent, and Forwarded wins over Replied; Read and Unread are decided only when
         // none of these is set.
         if ((flags & (MessageFlags.Sent | MessageFlags.ReadyToSend)) != 0)
         {
            return MessageState.Sent;
         }
         if ((flags & MessageFlags.Forwarded) != 0)
         {
            return MessageState.Forwarded;
         }
         if ((flags & MessageFlags.Replied) != 0)
         {
            return MessageState.Replied;
         }
         return ((flags & MessageFlags.Read) != 0) ? MessageState.Read : MessageState.Unread;
      }

      /// <summary>
      /// The date the message was received, or, for a message that was never received (one being
      /// sent), the date it was sent.
      /// </summary>
      private static DateTime GetMessageDate(IMessage message, Message mail)
      {
         // For other IMessage implementations DateReceived is used as it is, without checking
         // whether it was set.
         if (mail == null)
         {
            return message.DateReceived;
         }
         if (mail.HasDateReceived)
         {
            return mail.DateReceived;
         }
         if (mail.HasDateSent)
         {
            return mail.DateSent;
         }
         // With neither date set, the local time of this run is used, so running the rule again
         // gives a different date.
         return DateTime.Now;
      }

      private string GetEventName(IMessage message, Message mail)
      {
         // A missing subject becomes empty, so with Both an event has the name "S - " where S is
         // the sender text; any NameSource other than Sender or Both gives the subject.
         string subject = (mail == null || mail.HasSubject) ? message.Subject : null;
         if (subject == null)
         {
            subject = string.Empty;
         }
         string sender = GetSender(message, mail);
         switch (messageDescriptor_.NameSource)
         {
            case TopicEventMessageDescriptor.EventNameSource.Sender:
               return sender;
            case TopicEventMessageDescriptor.EventNameSource.Both:
               return string.Format("{0} - {1}", sender, subject);
            default:
               return subject;
         }
      }

      private static string GetSender(IMessage message, Message mail)
      {
         IMessageRecipient from = null;
         // From is preferred, and Sender is used only when a concrete Message lacks From; for
         // other implementations a null From gives an empty string.
         if (mail == null || mail.HasFrom)
         {
            from = message.From;
         }
         else if (mail.HasSender)
         {
            from = message.Sender;
         }
         return FormatRecipient(from);
      }

      private static string FormatRecipient(IMessageRecipient recipient)
      {
         if (recipient == null)
         {
            return string.Empty;
         }
         // With name N and address A the result is "N <A>"; an empty name gives A alone, an empty
         // address gives N alone, and both empty give an empty string.
         if (string.IsNullOrEmpty(recipient.Name))
         {
            return recipient.EmailAddress ?? string.Empty;
         }
         if (string.IsNullOrEmpty(recipient.EmailAddress))
         {
            return recipient.Name;
         }
         return string.Format("{0} <{1}>", recipient.Name, recipient.EmailAddress);
      }

      private static string FormatRecipients(IMessageRecipientCollection recipients)
      {
         // Entries are joined with ", " and a null collection gives an empty string; a recipient
         // with no name or address still adds an empty entry after a separator.
         StringBuilder sb = new StringBuilder();
         if (recipients != null)
         {
            foreach (IMessageRecipient recipient in recipients)
            {
               if (sb.Length > 0)
               {
                  sb.Append(", ");
               }
               sb.Append(FormatRecipient(recipient));
            }
         }
         return sb.ToString();
      }

      /// <summary>
      /// Fills the fields the item descriptor has and the message descriptor asks for; a field the
      /// descriptor lacks is skipped.
      /// </summary>
      private void AddItemFields(TopicEventItem item, IMessage message, Message mail)
      {
         // Fields is a bit mask, and each flag below is tested on its own.
         TopicEventMessageDescriptor.EventFields fields = messageDescriptor_.Fields;

         if ((fields & TopicEventMessageDescriptor.EventFields.Subject) != 0
            && (mail == null || mail.HasSubject))
         {
            SetField(item, "Subject", message.Subject);
         }
         // The Sender flag also controls the "To" field, which joins all recipients.
         if ((fields & TopicEventMessageDescriptor.EventFields.Sender) != 0)
         {
            SetField(item, "From", GetSender(message, mail));
            if (mail == null || mail.HasTo)
            {
               SetField(item, "To", FormatRecipients(message.To));
            }
         }
         if ((fields & TopicEventMessageDescriptor.EventFields.SentDate) != 0
            && (mail == null || mail.HasDateSent))
         {
            // Dates are formatted with the current culture, so the stored text depends on the
            // locale of the process that runs the rule.
            SetField(item, "Sent", message.DateSent.ToString(CultureInfo.CurrentCulture));
         }
         if ((fields & TopicEventMessageDescriptor.EventFields.RecvDate) != 0
            && (mail == null || mail.HasDateReceived))
         {
            SetField(item, "Received", message.DateReceived.ToString(CultureInfo.CurrentCulture));
         }
         if ((fields & TopicEventMessageDescriptor.EventFields.BodyExcerpt) != 0)
         {
            // GetExcerpt returns null when there is no usable body, and SetField then skips the
            // field.
            SetField(item, "Excerpt", GetExcerpt(message, messageDescriptor_.ExcerptLines));
         }
      }

      private static void SetField(TopicEventItem item, string fieldName, string value)
      {
         // A null descriptor, meaning the item descriptor has no field of that name, or a null
         // value leaves the field unset; an empty string is still written.
         ITopicEventItemFieldDescriptor ifd = item.Descriptor.FieldDescriptors[fieldName];
         if (ifd != null && value != null)
         {
            item.FieldValues[ifd] = value;
         }
      }

      /// <summary>
      /// The first non-empty lines of the text/plain body, or of the HTML body turned into text.
      /// </summary>
      private static string GetExcerpt(IMessage message, int lines)
      {
         // A message with no contents gives null, so no excerpt field is written.
         IMessageContentCollection contents = message.Contents;
         if (contents == null || contents.Empty)
         {
            return null;
         }
         string text = null;
         // text/plain is preferred; the HTML part is converted only when there is no plain part
         // with data.
         IMessageContent content = contents.GetContentByType("text/plain");
         if (content != null && content.Data != null)
         {
            text = content.Data;
         }
         else
         {
            content = contents.GetContentByType("text/html");
            if (content != null && content.Data != null)
            {
               text = Velnelin.Core.Html.Html2Text.ConvertHtml(content.Data);
            }
         }
         if (text == null)
         {
            return null;
         }
         StringBuilder sb = new StringBuilder();
         using (StringReader reader = new StringReader(text))
         {
            string line;
            while (lines > 0 && (line = reader.ReadLine()) != null)
            {
               line = line.Trim();
               if (line.Length == 0)
               {
                  continue;
               }
               if (sb.Length > 0)
               {
                  sb.Append(Environment.NewLine);
               }
               sb.Append(line);
               lines--;
            }
         }
         return sb.ToString();
      }

      private IMessageDataProvider MessageProvider
      {
         get
         {
            // The plugin is fetched once per instance and reused by later runs.
            if (null == messageProvider_)
            {
               messageProvider_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
            }
            return messageProvider_;
         }
      }

      private IContentMetaDataRepository MetaData
      {
         get
         {
            // The repository is looked up once on first use in the same way.
            if (null == metaData_)
            {
               metaData_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentMetaDataRepository>();
            }
            return metaData_;
         }
      }

      #endregion

      #region IDataItemState overrides

      /// <summary>
      /// Values are read by position, in Serialize's order: the item descriptor id, the message
      /// descriptor and the way the message is handled.
      /// </summary>
      public override void Deserialize(IProperty state)
      {
         // An empty stored id maps back to null, so the action throws when run until an id is set.
         string id = (string)(state.Values[0] as IProperty).Values[0];
         TopicEventItemDescriptorId = string.IsNullOrEmpty(id) ? null : id;
         TopicEventMessageDescriptor descriptor = new TopicEventMessageDescriptor();
         // A new descriptor is filled from the second value and assigned through the property,
         // which rejects null.
         descriptor.Deserialize(state.Values[1] as IProperty);
         EventMessageDescriptor = descriptor;
         // The stored member name is parsed, so a name HandleAs does not define makes Enum.Parse
         // throw.
         handleAs_ = (HandleAs)Enum.Parse(typeof(HandleAs), (string)(state.Values[2] as IProperty).Values[0]);
      }

      public override void Serialize(IProperty state)
      {
         // A null id is written as an empty string, which Deserialize turns back into null.
         state.Values.Add(new Property("topic-event-item-descriptor-id", (topicEventItemDescriptorId_ == null) ? string.Empty : topicEventItemDescriptorId_));
         Property descriptor = new Property("message-descriptor");
         messageDescriptor_.Serialize(descriptor);
         state.Values.Add(descriptor);
         // These three Adds must stay in this order, because Deserialize reads them at positions
         // 0, 1 and 2.
         state.Values.Add(new Property("handle-as", handleAs_.ToString()));
      }

      #endregion

      /// <summary>
      /// The cached plugins are not part of the rule state and are never serialized.
      /// </summary>
      private IMessageDataProvider messageProvider_;
      private IContentMetaDataRepository metaData_;

      private string topicEventItemDescriptorId_;
      private TopicEventMessageDescriptor messageDescriptor_;
      private HandleAs handleAs_;
   }
}
