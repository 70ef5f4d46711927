/*
 * At the inbound producer stage, each content raises the single event that matches its type
 * string, cast to that type's interface or class. Content of a type not listed raises nothing, and
 * an event with no subscribers is skipped. Because the bus runs this stage last and OutboundStages
 * lacks it, listeners see only inbound content, after filtering, persisting and rules.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// The last step of inbound processing: tells the listeners (the main window) what arrived,
    /// by raising the event that matches the content's type.
    /// </summary>
    public sealed class ContentDemultiplexerProcessor : ContentProcessorBase, IContentDemultiplexer
    {
        public ContentDemultiplexerProcessor()
            : base(new Guid("{8f2d6a1e-3c7b-4e95-a0d4-1b6e9c2f5a78}"), "Content Demultiplexer", "Raises an event for each content that arrives.")
        {
        }

        public event MessageReceivedEventHandler MessageReceived;
        public event CategoryReceivedEventHandler CategoryReceived;
        public event TopicReceivedEventHadler TopicReceived;
        public event TopicEventReceivedEventHandler TopicEventReceived;
        public event TopicDocumentEventReceivedEventHandler TopicDocumentEventReceived;
        public event RuleReceivedEventHandler RuleReceived;
        public event RuleTemplateReceivedEventHandler RuleTemplateReceived;
        public event UpdateEventStateEventHandler UpdateEventState;

        public override ProcessingStage SupportedStages
        {
            // Only this stage, so the bus never calls it during the filter, persister or rule
            // stages, or for outbound content.
            get { return ProcessingStage.InboundContentProducer; }
        }

        /// <summary>
        /// Accepting every type keeps the bus from skipping it; the choice of event is made in
        /// Process.
        /// </summary>
        public override bool Supports(IContentType contentType)
        {
            return true;
        }

        public override void Process(IContent content, IContentProcessorContext context)
        {
            // Each branch compares the type string and then casts; if the object doesn't match its
            // type string, the cast throws InvalidCastException, which the bus catches and records
            // in the context.
            string type = content.ContentType.Type;
            if (type == VelnelinContentTypes.Message.Type)
            {
                // Each event is checked for subscribers before raising, because raising a null
                // delegate throws.
                if (MessageReceived != null)
                    MessageReceived(this, (IMessage)content);
            }
            else if (type == VelnelinContentTypes.Category.Type)
            {
                if (CategoryReceived != null)
                    CategoryReceived(this, (ICategory)content);
            }
            else if (type == VelnelinContentTypes.Topic.Type)
            {
                if (TopicReceived != null)
                    TopicReceived(this, (ITopic)content);
            }
            else if (type == VelnelinContentTypes.TopicEvent.Type)
            {
                if (TopicEventReceived != null)
                    TopicEventReceived(this, (ITopicEvent)content);
            }
            else if (type == VelnelinContentTypes.TopicDocumentEvent.Type)
            {
                if (TopicDocumentEventReceived != null)
                    TopicDocumentEventReceived(this, (ITopicDocumentEvent)content);
            }
            else if (type == VelnelinContentTypes.Rule.Type)
            {
                if (RuleReceived != null)
                    RuleReceived(this, (IRule)content);
            }
            else if (type == VelnelinContentTypes.RuleTemplate.Type)
            {
                if (RuleTemplateReceived != null)
                    RuleTemplateReceived(this, (IRuleTemplate)content);
            }
            else if (type == VelnelinContentTypes.UpdateEventState.Type)
            {
                // This branch casts to the class UpdateEventStateToken rather than an interface,
                // so the content must be that class or derive from it.
                if (UpdateEventState != null)
                    UpdateEventState(this, (UpdateEventStateToken)content);
            }
        }
    }
}
