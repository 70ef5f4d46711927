/*
 * Wraps a ContentProcessorContext: the rule list and ActiveRule belong to this object, and all
 * other members forward to the wrapped context. Identity hands back the wrapped context itself,
 * not this wrapper. Copy copies the wrapped context and refills a new rule list with the same rule
 * objects, so the original and the copy share rules, while ActiveRule starts unset in the copy.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// A processing context that also carries the rules the rule-driven processors run.
    /// Everything else is the wrapped <see cref="ContentProcessorContext"/>'s.
    /// </summary>
    public sealed class RuleDrivenContentProcessorContext : IRuleDrivenContentProcessorContext
    {
        public RuleDrivenContentProcessorContext(ContentProcessorContext context)
        {
            Utility.EnsureNotNull(context, "context");
            context_ = context;
        }

        internal ContentProcessorContext Inner
        {
            get { return context_; }
        }

        public void Add(IRule rule)
        {
            Utility.EnsureNotNull(rule, "rule");
            rules_.Add(rule);
        }

        public IRuleCollection Rules
        {
            get { return rules_; }
        }

        public IRule ActiveRule
        {
            get { return activeRule_; }
            set { activeRule_ = value; }
        }

        public IContentProcessorContext Copy()
        {
            // The cast requires the wrapped context's Copy to return a ContentProcessorContext;
            // any other type throws InvalidCastException here.
            RuleDrivenContentProcessorContext copy = new RuleDrivenContentProcessorContext((ContentProcessorContext)context_.Copy());
            foreach (IRule rule in rules_)
                copy.Add(rule);
            return copy;
        }

        ICopyable ICopyable.Copy()
        {
            return Copy();
        }

        /// <summary>
        /// Callers comparing Identity see the wrapped context, so the original and this wrapper
        /// count as the same context.
        /// </summary>
        public IContentProcessorContext Identity { get { return context_; } }
        public ProcessingStage Stage { get { return context_.Stage; } }
        public IContextProcessorContextState State { get { return context_.State; } }
        public IContentProcessorProgress Progress { get { return context_.Progress; } }
        public IPluginContext PluginContext { get { return context_.PluginContext; } }
        public IExceptionCollection Exceptions { get { return context_.Exceptions; } }
        public IContentProcessorHintCollection Hints { get { return context_.Hints; } }
        public IContentProcessorFilterCollection Filters { get { return context_.Filters; } }

        public void Add(IContent content)
        {
            context_.Add(content);
        }

        readonly ContentProcessorContext context_;
        readonly RuleCollection rules_ = new RuleCollection();
        IRule activeRule_;
    }
}
