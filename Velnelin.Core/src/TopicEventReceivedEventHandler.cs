/*
 * Event signatures that hand a topic event, a topic document event or a topic directly to the
 * handler.
 */
namespace Velnelin.Core {
	public delegate void TopicEventReceivedEventHandler(object sender, ITopicEvent topicEvent);

	public delegate void TopicDocumentEventReceivedEventHandler(object sender, ITopicDocumentEvent topicDocumentEvent);

	public delegate void TopicReceivedEventHadler(object sender, ITopic topic);
}
