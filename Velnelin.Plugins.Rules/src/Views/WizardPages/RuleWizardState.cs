/*
 * Holds what the rule wizard pages share and builds the finished rule from it. Setting Direction
 * swaps in a part provider chosen for message content and that direction; before the first set,
 * PartProvider is a plain RulePartProvider. CreateRule copies the name, direction, content type
 * and enabled flag onto a new Rule, then adds the given conditions, actions and exceptions in that
 * order.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Core.Rules;

namespace Velnelin.Plugins.Rules.Views.WizardPages
{
    /// <summary>
    /// What the rule wizard pages share: the chosen direction, the rule parts offered for it, and
    /// the name and enabled flag from the last page. CreateRule puts the chosen parts together.
    /// </summary>
    public class RuleWizardState
    {
        private IRulePartProviderRepository repository_;
        private IRulePartProvider partProvider_;
        private ContentDirection direction_;
        private string ruleName_;
        private bool enabled_;

        public RuleWizardState(IRulePartProviderRepository repository)
        {
            repository_ = repository;
            partProvider_ = new RulePartProvider();
            // Invalid marks that no direction has been chosen yet, so the direction page's first
            // AllowNext always finds a difference and sets it.
            direction_ = ContentDirection.Invalid;
            enabled_ = true;
        }

        public IContentType ContentType
        {
            get { return VelnelinContentTypes.Message; }
        }

        public IRulePartProvider PartProvider
        {
            get { return partProvider_; }
            set { partProvider_ = value; }
        }

        public ContentDirection Direction
        {
            get { return direction_; }
            set
            {
                direction_ = value;
                // The parts a rule may hold depend on the direction it runs in.
                partProvider_ = repository_ != null
                    ? repository_.GetRulePartProvider(ContentType, value)
                    : new RulePartProvider();
            }
        }

        public string RuleName
        {
            get { return ruleName_; }
            set { ruleName_ = value; }
        }

        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        public Rule CreateRule(IEnumerable<IRuleCondition> conditions, IEnumerable<IRuleAction> actions, IEnumerable<IRuleCondition> exceptions, string description)
        {
            // RuleName stays null unless it has been set, and the rule takes it as it is.
            Rule rule = new Rule(ruleName_, description);
            rule.Direction = direction_;
            rule.SupportedContentType = ContentType;
            rule.Enabled = enabled_;
            // Each of the three sequences is enumerated directly, so each must be non-null; pass
            // an empty sequence for a rule with no conditions, actions or exceptions.
            foreach (IRuleCondition condition in conditions)
                rule.Add(condition);
            foreach (IRuleAction action in actions)
                rule.Add(action);
            foreach (IRuleCondition exception in exceptions)
                rule.AddException(exception);
            return rule;
        }
    }
}
