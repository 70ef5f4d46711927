/*
 * Declares a plugin that reports what it receives through eight separate events: messages,
 * categories, topics, topic events, topic document events, rules, rule templates and event-state
 * updates.
 */
namespace Velnelin.Core
{
    public interface IContentDemultiplexer : IPlugin
    {
        event MessageReceivedEventHandler MessageReceived;

        event CategoryReceivedEventHandler CategoryReceived;
        event TopicReceivedEventHadler TopicReceived;
        event TopicEventReceivedEventHandler TopicEventReceived;
        event TopicDocumentEventReceivedEventHandler TopicDocumentEventReceived;
        event RuleReceivedEventHandler RuleReceived;
        event RuleTemplateReceivedEventHandler RuleTemplateReceived;
        event UpdateEventStateEventHandler UpdateEventState;
    }
}
