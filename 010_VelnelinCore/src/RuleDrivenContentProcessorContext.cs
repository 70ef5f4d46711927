/*
 * The context of a rule-driven processing run: a content processor context (stage, state, progress,
 * plugin context, exceptions, hints, filters and the sink for generated content) plus the rules to
 * run and the rule being run. Everything but the rules is handed on to the wrapped context, whose
 * Identity is also this context's Identity, so the bus can still reach the context it made.
 */
namespace Velnelin.Core
{
	public sealed class RuleDrivenContentProcessorContext : IRuleDrivenContentProcessorContext
	{
		public RuleDrivenContentProcessorContext(IContentProcessorContext context)
		{
			Utility.EnsureNotNull(context, "context");
			context_ = context;
			rules_ = new RuleCollection();
		}


		// ICopyable Implementation
		ICopyable ICopyable.Copy()
		{
			return Copy();
		}

		/// <summary>
		/// A copy over a copy of the wrapped context, holding the same rules and no active rule.
		/// </summary>
		public IContentProcessorContext Copy()
		{
			RuleDrivenContentProcessorContext copy = new RuleDrivenContentProcessorContext(context_.Copy());
			foreach (IRule rule in rules_)
				copy.Add(rule);
			return copy;
		}


		// IRuleDrivenContentProcessorContext Implementation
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


		// IContentProcessorContext Implementation
		public IContentProcessorContext Identity { get { return context_.Identity; } }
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


		// Data
		private IContentProcessorContext context_;
		private RuleCollection rules_;
		private IRule activeRule_;
	}
}
