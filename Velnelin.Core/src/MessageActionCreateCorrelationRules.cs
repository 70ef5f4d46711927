/*
 * Rule action that, for one message, adds two follow-up event descriptors to the message's topic:
 * one for replies and one for forwards. Each descriptor carries an outbound rule that recognises
 * later messages tied to this one. The action needs an event descriptor, set directly or resolved
 * later from a stored id. After adding the descriptors it sends the topic back through the content
 * bus as inbound content. Only the descriptor id is serialized, and the descriptor object is
 * looked up again on first use.
 */
using System;

using Velnelin.Core.Messages;
using Velnelin.Core.Topics;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
    public class MessageActionCreateCorrelationRules :
        MessageActionBase
    {
        // Constructors
        public MessageActionCreateCorrelationRules()
            :
            base(
                new Guid("02a625b5-9a1d-451c-86f7-1710cb8e7a8b"),
                "MessageActionCreateCorrelationRules",
                "create rules for related messages (e.g. replies, forwards)")
        {
        }
        /// <summary>
        /// The descriptor is required here. The parameterless constructor leaves it unset, so it
        /// must then come from Deserialize before the action runs.
        /// </summary>
        public MessageActionCreateCorrelationRules(
                ITopicEventDescriptor topicEventDescriptor)
            :
            this()
        {
            Utility.EnsureNotNull(topicEventDescriptor, "topicEventDescriptor");

            EventDescriptor = topicEventDescriptor;
        }

        // Class methods

        protected override IRuleAction CreateConcretePrototype()
        {
            return new MessageActionCreateCorrelationRules();
        }

        protected override void OnExecute(
            IContent content,
            IRuleDrivenContentProcessorContext context)
        {
            // The content must be an IMessage; EnsureConvertible rejects anything else before the
            // cast.
            Utility.EnsureConvertible<IMessage>(content, "content");
            IMessage currentMessage = content as IMessage;
            
            // Reading EventDescriptor may query the metadata repository when only the id is known,
            // and it throws when neither the object nor the id is set. If the lookup returns null,
            // the check below throws.
            ITopicEventDescriptor baseEventDescriptor = EventDescriptor;
            if (baseEventDescriptor == null)
            {
                throw new InvalidOperationException();
            }
            // Both new descriptors reuse this message descriptor's field flags, with RepliedImage
            // and ForwardedImage as their images.
            TopicEventMessageDescriptor messageDescriptor = baseEventDescriptor.MessageDescriptor;

            //  Reply Event
            AddEventDescriptor(
                baseEventDescriptor,  
                "Reply", 
                messageDescriptor.RepliedImage,
                currentMessage ,
                MessageActionGenerateEmailTopicEvents.HandleAs.Replied,
                MessageFlags.ReadyToSend | MessageFlags.Reply );

            // Every run adds another Reply and Forward pair. The names carry a fresh id, so
            // running again on the same message adds more pairs instead of replacing the existing
            // ones.
            AddEventDescriptor(
                baseEventDescriptor, 
                "Forward", 
                messageDescriptor.ForwardedImage,
                currentMessage,
                MessageActionGenerateEmailTopicEvents.HandleAs.Forwarded,
                MessageFlags.ReadyToSend | MessageFlags.Forward);

            // Reprocess the descriptors
            // Get the topic monitoring(process rules) the event descriptors
            ITopic topic = baseEventDescriptor.Topic;
            // The topic is run again as inbound content so the rules on the newly added
            // descriptors take effect. The bus is looked up once per action object and reused
            // after that.
            IConfigurationManager mgr = ConfigurationManager.Instance;

            // Cache bus so we don't have to keep asking over and over
            if (bus_ == null)
            {
                bus_ = mgr.PluginContext.GetPlugin<IContentBus>();
            }

            // process topic for new event descriptors
            bus_.ProcessInboundContent(topic, bus_.CreateContext(ContentDirection.Inbound));
        }


        /// <summary>
        /// Builds one point-in-time event descriptor holding a single item descriptor with a single
        /// rule, and attaches it to the original descriptor's topic. key ("Reply" or "Forward")
        /// goes into the generated names; handleAs and messageFlags shape the rule.
        /// </summary>
        private void AddEventDescriptor(
            ITopicEventDescriptor originalEventDescriptor,
            string key,
            System.Drawing.Image image,
            IMessage message,
            MessageActionGenerateEmailTopicEvents.HandleAs handleAs,
            MessageFlags messageFlags)
        {
            TopicEventMessageDescriptor  originalMessageDesc = originalEventDescriptor.MessageDescriptor;

            // TED(Topic Event Descriptor) (e.g. Replied to: {orig_sub} )
            string descriptorName = GetMetaDataName("TED", key, originalEventDescriptor, message);
            string descriptorDesc = GetMetaDataDesc("TED", key, originalEventDescriptor, message);
            TopicEventDescriptor eventDescriptor = new TopicEventDescriptor(
                descriptorName,
                descriptorDesc,
                TopicEventDescriptorType.PointInTime);
            // The event descriptor and its item descriptor share the same image.
            eventDescriptor.Image = image;

            // TID(ItemDescriptor) (e.g. replied with: msg->{subject} \n	from: {from} \n to:{to} 
            string itemDescriptorName = GetMetaDataName("TID", key, originalEventDescriptor, message);
            string itemDescriptorDesc = GetMetaDataDesc("TID", key, originalEventDescriptor, message);
            TopicEventItemDescriptor eventItemDescriptor = new TopicEventItemDescriptor(
                itemDescriptorName,
                itemDescriptorDesc);
            eventItemDescriptor.Image = image;
            // The field descriptors follow the original message descriptor's Fields bit flags, and
            // each set flag adds the matching named field. For example, Subject plus SentDate
            // yields the Subject and Sent fields.
            TopicEventItemFieldDescriptorCollection fieldDescriptors = eventItemDescriptor.FieldDescriptors;

            // subject
            if ((originalMessageDesc.Fields & TopicEventMessageDescriptor.EventFields.Subject) != 0)
            {
                fieldDescriptors.Add(
                    new TopicEventItemFieldDescriptor(
                        "Subject",
                        "E-mail subject"
                        )
                    );
            }

            // from
            if ((originalMessageDesc.Fields & TopicEventMessageDescriptor.EventFields.Sender) != 0)
            {
                fieldDescriptors.Add(
                    new TopicEventItemFieldDescriptor(
                        "From",
                        "Sender's e-mail address"
                        )
                    );
                // To is added under the Sender flag together with From, so the Sender flag alone
                // produces two fields.
                fieldDescriptors.Add(
                    new TopicEventItemFieldDescriptor(
                        "To",
                        "Recipients e-mail addresses"
                        )
                    );
            }
        
            // date sent
            if ((originalMessageDesc.Fields & TopicEventMessageDescriptor.EventFields.SentDate) != 0)
            {
                fieldDescriptors.Add(
                    new TopicEventItemFieldDescriptor(
                        "Sent",
                        "Date sent"
                        )
                    );
            }

            // date received
            if ((originalMessageDesc.Fields & TopicEventMessageDescriptor.EventFields.RecvDate) != 0)
            {
              fieldDescriptors.Add(
                 new TopicEventItemFieldDescriptor(
                     "Received",
                     "Date received"
                     )
                 );
            }

            // body excerpt
            if ((originalMessageDesc.Fields & TopicEventMessageDescriptor.EventFields.BodyExcerpt) != 0)
            {
             fieldDescriptors.Add(
                new TopicEventItemFieldDescriptor(
                    "Excerpt",
                    "E-mail body excerpt"
                    )
                );
            }

            // Rule (plan for messages in outbound processing stage! / use message correlator condition)
            string descriptionRuleName = GetMetaDataName("TID_Rule", key, originalEventDescriptor, message);
            string descriptionRuleDesc = GetMetaDataDesc("TID_Rule", key, originalEventDescriptor, message);
            // The rule targets the outbound direction, is marked as not user-defined, and applies
            // to message content.
            Rule rule = new Rule(descriptionRuleName, descriptionRuleDesc );
            rule.Direction = ContentDirection.Outbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.IsUserDefined = false;
            // The rule's conditions require a message correlated with this message's UIDL that
            // carries the given flags, for example ReadyToSend | Reply for the reply rule. Its
            // action then generates topic events for this item descriptor's DataId.
            rule.Add(new MessageCorrelatedCondition(message.UIDL));
            rule.Add(new MessageFlagsCondition(messageFlags));
            rule.Add(new MessageActionGenerateEmailTopicEvents(
                eventItemDescriptor.DataId,
                originalMessageDesc,
                handleAs
                )
            );
            eventItemDescriptor.Rules.Add(rule);

            // save  description
            eventDescriptor.ItemDescriptors.Add(eventItemDescriptor);
            // The original message descriptor is copied onto the new event descriptor so its field
            // choices carry over.
            eventDescriptor.MessageDescriptor = originalMessageDesc;

            // save  topic event desc
            RichTopic topic = originalEventDescriptor.Topic as RichTopic;
            // The topic must be a RichTopic: for any other type the as-cast yields null and this
            // Add throws NullReferenceException.
            topic.EventDescriptors.Add(eventDescriptor);
        }

        /// <summary>
        /// Builds a unique name from the original descriptor id, the message id, the prefix, the
        /// key and a fresh id, joined by underscores, for example "{D}_{M}_TED_Reply_{N}". The last
        /// part is always new, so names never repeat across calls.
        /// </summary>
        private string GetMetaDataName(string prefix, 
            string key,
            ITopicEventDescriptor originalEventDescriptor,
            IMessage message)
        {
            return String.Format(
                "{0}_{1}_{2}_{3}_{4}",
                Utility.IdToString(originalEventDescriptor.DataId),
                Utility.IdToString(message.DataId),
                prefix,
                key,
                Utility.NewIdString());
        }
        /// <summary>
        /// Builds a readable description without ids. For topic "Budget", subject "Q3 plan", prefix
        /// "TID" and key "Forward", the result is "TID_Forward_Budget_Q3 plan".
        /// </summary>
        private string GetMetaDataDesc(string prefix,
            string key,
            ITopicEventDescriptor originalEventDescriptor,
            IMessage message)
        {
            return String.Format(
                "{0}_{1}_{2}_{3}",
                prefix,
                key,
                originalEventDescriptor.Topic.Name,
                message.Subject);
        }

        public override void Deserialize(IProperty state)
        {
            // Expects the layout that Serialize writes: the first child property, whose first
            // value is the descriptor id string. Only the id is restored; the EventDescriptor
            // getter resolves the object later.
            eventDescId_ = (String)((IProperty)state.Values[0]).Values[0];
        }

        public override void Serialize(IProperty state)
        {
            // An action without a descriptor id cannot be stored, so it throws instead of writing
            // an empty entry.
            if (eventDescId_ == null)
            {
                throw new InvalidOperationException();
            }

            state.Values.Add(new Property("topic-event-descriptor-id", eventDescId_));
        }



        public ITopicEventDescriptor EventDescriptor
        {
            set
            {
                // Setting the descriptor also refreshes the id kept for serialization; assigning
                // null clears both.
                eventDesc_ = value;
                eventDescId_ = (eventDesc_ != null ? Utility.IdToString(eventDesc_.DataId) : null);
            }
            get
            {
                // With only an id, as after Deserialize, the descriptor is fetched from the
                // metadata repository by id and cached. With neither an object nor an id, access
                // throws.
                if (eventDesc_ == null)
                {
                    if (eventDescId_ == null)
                    {
                        throw new InvalidOperationException();
                    }

                    IConfigurationManager mgr = ConfigurationManager.Instance;
                    IContentMetaDataRepository metadata =
                        mgr.PluginContext.GetPlugin<IContentMetaDataRepository>();

                    ITopicEventDescriptor result = metadata.TopicEventDescriptors.GetById(eventDescId_);
                    eventDesc_ = result;
                }
                return eventDesc_;
            }
        }

        // These fields are legacy and must be manually serialized due to the runtime-created nature of the descriptor objects. 
        string eventDescId_;
        ITopicEventDescriptor eventDesc_;
        /// <summary>
        /// Content bus cached after the first OnExecute call.
        /// </summary>
        IContentBus bus_;



    }
}
