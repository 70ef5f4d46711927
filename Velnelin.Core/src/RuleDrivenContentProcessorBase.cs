/*
 * Base class for processors that run an ordered list of rules over one content item. Each
 * processor is bound to one content type and a set of processing stages. Process walks the
 * context's rules and runs a rule's actions only when every condition holds and no exception
 * holds. Virtual hooks before and after the whole pass, and around each rule, let subclasses add
 * work without changing how matching is done.
 */
using System;
using Velnelin.Core.Messages;

namespace Velnelin.Core
{
    public abstract class RuleDrivenContentProcessorBase :
        ContentProcessorBase,
        IRuleDrivenContentProcessor
    {
        protected RuleDrivenContentProcessorBase(
                IContentType supportedContentType,
                ProcessingStage supportedStages,
                Guid id,
                String name)
            :
            this(
                supportedContentType,
                supportedStages,
                id,
                name,
                null)
        {
        }

        /// <summary>
        /// supportedContentType and name must not be null. description may be null, and the shorter
        /// constructor passes exactly that.
        /// </summary>
        protected RuleDrivenContentProcessorBase(
                IContentType supportedContentType,
                ProcessingStage supportedStages,
                Guid id,
                String name,
                String description)
            :
            base(
                id,
                name,
                description)
        {
            Utility.EnsureNotNull(
                supportedContentType,
                "supportedContentType");
            Utility.EnsureNotNull(
                name,
                "name");

            supportedContentType_ = supportedContentType;
            supportedStages_ = supportedStages;
        }


        protected virtual void OnBeforeProcessRules(
                IContent content,
                IRuleDrivenContentProcessorContext context)
        {
        }

        protected virtual void OnAfterProcessRules(
                IContent content,
                IRuleDrivenContentProcessorContext context)
        {
        }

        protected virtual void OnBeforeProcessRule(
                IContent content,
                IRuleDrivenContentProcessorContext context,
                IRule activeRule)
        {
        }

        protected virtual void OnAfterProcessRule(
                IContent content,
                IRuleDrivenContentProcessorContext context,
                IRule activeRule)
        {
        }

        public override ProcessingStage SupportedStages
        {
            get
            {
                return supportedStages_;
            }
        }

        public override bool Supports(IContentType contentType)
        {
            Utility.EnsureNotNull(
                contentType,
                "contentType");
            // Only the Type strings are compared, so separate content-type objects with the same
            // Type count as equal.
            return contentType.Type == supportedContentType_.Type;
        }

        public virtual void Process(IContent content, IRuleDrivenContentProcessorContext context)
        {
            Utility.EnsureNotNull(content, "content");
            Utility.EnsureNotNull(context, "context");

            IRuleCollection rules = context.Rules;

            OnBeforeProcessRules(content, context);
            foreach (IRule rule in rules)
            {
                // ActiveRule is set before the per-rule hook and before conditions are evaluated,
                // so both can read which rule is being tested. After the loop it is left pointing
                // at the last rule.
                context.ActiveRule = rule;

                OnBeforeProcessRule(content, context, rule);

                // Starts as true, so a rule with no conditions matches unless an exception holds.
                // Example: conditions {true, true} with exceptions {false} run the actions. A
                // single false condition stops the remaining condition checks and skips the
                // exceptions as well.
                bool matched = true;

                // Test that all conditions are true
                foreach (IRuleCondition condition in rule.Conditions)
                {
                    if (condition.Evaluate(content, context) == false)
                    {
                        matched = false;
                        break;
                    }
                }

                // Test that none of the exceptions are true
                if (matched)
                {
                    // One true exception is enough to veto the rule, even when every condition
                    // held.
                    foreach (IRuleCondition rcondition in rule.Exceptions)
                    {
                        if (rcondition.Evaluate(content, context) == true)
                        {
                            matched = false;
                            break;
                        }
                    }
                }

                if (matched)
                {
                    // Got our match, execute all the actions!
                    foreach (IRuleAction action in rule.Actions)
                    {
                        // Actions run in their stored order on the same content and context. An
                        // exception thrown by an action ends the whole pass, including the after
                        // hooks.
                        action.Execute(content, context);
                    }
                }

                // The after-rule hook runs whether or not the rule matched.
                OnAfterProcessRule(content, context, rule);
            }
            OnAfterProcessRules(content, context);
        }

        public override void Process(IContent content, IContentProcessorContext context)
        {
            // The general context must also implement IRuleDrivenContentProcessorContext;
            // EnsureConvertible checks this before the cast below.
            Utility.EnsureConvertible<IRuleDrivenContentProcessorContext>(
                context, "context");
            Process(content, (IRuleDrivenContentProcessorContext)context);
        }

        // Instance fields
        IContentType supportedContentType_;
        ProcessingStage supportedStages_;
    }
}
