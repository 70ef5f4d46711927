/*
 * A rule condition with a fixed id and name that matches messages whose plain-text body contains
 * any of a list of words. The body lives in the "message.contents" property, whose value is not a
 * string, so the text/plain part is taken from the contents and matched instead.
 */
using System;

namespace Velnelin.Core
{
    public sealed class MessageBodyMatchCondition : MessagePropertyMatchConditionBase
    {
        public MessageBodyMatchCondition()
            : base(new Guid("ae72a2ac-b93e-4b17-ab82-5132277530c2"), "MessageBodyMatchCondition", "message.contents", "with | specific words | in the body", new TextMatching(TextMatchingKind.Contains))
        {
        }

        public MessageBodyMatchCondition(params string[] words) : this()
        {
            WordList.AddRange(words);
        }

        protected override IRuleCondition CreateConcretePrototype()
        {
            return new MessageBodyMatchCondition();
        }

        protected override bool OnEvaluateMatch(MessagePropertyConditionBase<TextMatcher> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TextMatcher matcher)
        {
            IMessageContentsProperty imcProp = messageProperty as IMessageContentsProperty;
            if (imcProp == null)
                return false;
            IMessageContentCollection contentCollection = imcProp.Contents;
            if (contentCollection.Empty)
                return false;
            IMessageContent content = contentCollection.GetContentByType("text/plain");
            if ((content == null) || (content.Data == null))
                return false;
            return matcher.Match(content.Data, WordList);
        }
    }
}
