namespace Velnelin.Core
{
    /// <summary>
    /// Content telling that a topic event's state changed, so the views showing it redraw it.
    /// </summary>
    public sealed class UpdateEventStateToken : IContent
    {
        public UpdateEventStateToken(ITopicEvent topicEvent)
        {
            topicEvent_ = topicEvent;
        }

        public ITopicEvent TopicEvent
        {
            get { return topicEvent_; }
        }

        public IContentType ContentType
        {
            get { return VelnelinContentTypes.UpdateEventState; }
        }

        public ContentFlags ContentFlags
        {
            get { return ContentFlags.None; }
        }

        public object Content
        {
            get { return this; }
        }

        readonly ITopicEvent topicEvent_;
    }
}
