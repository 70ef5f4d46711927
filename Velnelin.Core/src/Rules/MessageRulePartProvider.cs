/*
 * A plugin offering the built-in message rule parts: six conditions and five actions, registered
 * in its constructor. The three collections it exposes belong to an inner RulePartProvider, so
 * adding to them changes what this plugin offers. No exceptions are registered here.
 */
using System;

namespace Velnelin.Core.Rules
{
    public sealed class MessageRulePartProvider : PluginBase, IRulePartProvider
    {
        #region Constructor
        public MessageRulePartProvider()
            : base(new Guid("{74ac4237-9b76-4519-bb60-c7a78c36a682}"), "MessageRulePartProvider", "Rule part provider")
        {
            impl_ = new RulePartProvider();
            AddWellknownMessageRuleParts();
        }

        /// <summary>
        /// Each rule part is added once as a fresh instance, conditions first and then actions, in
        /// the order shown.
        /// </summary>
        private void AddWellknownMessageRuleParts()
        {
            impl_.Conditions.Add(new MessageFromCondition());
            impl_.Conditions.Add(new MessageSenderCondition());
            impl_.Conditions.Add(new MessageSubjectCondition());
            impl_.Conditions.Add(new MessageBodyMatchCondition());
            impl_.Conditions.Add(new MessageToCondition());
            impl_.Conditions.Add(new MessageHasAttachmentsCondition());

            impl_.Actions.Add(new MessageActionGenerateEmailTopicEvents());
            impl_.Actions.Add(new MessageActionMoveToFolder());
            impl_.Actions.Add(new MessageActionCopyToFolder());
            impl_.Actions.Add(new MessageActionDelete());
            impl_.Actions.Add(new MessageActionPurge());
        }
        #endregion

        #region IRulePartProvider implementation
        public IRuleConditionCollection Conditions
        {
            get { return impl_.Conditions; }
        }

        public IRuleActionCollection Actions
        {
            get { return impl_.Actions; }
        }

        public IRuleConditionCollection Exceptions
        {
            get { return impl_.Exceptions; }
        }
        #endregion

        #region Private data members
        /// <summary>
        /// Owns all three collections; it is created before AddWellknownMessageRuleParts runs,
        /// which depends on it.
        /// </summary>
        private RulePartProvider impl_;

        #endregion
    }
}
