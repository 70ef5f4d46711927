/*
 * Tests the rule wizard state and the simple-rule view helpers without a database. A fresh plugin
 * context holding the message rule part provider and the repository feeds RuleWizardState, which
 * offers parts by direction and builds a rule from the parts chosen. AddressesFromText turns typed
 * sender text into addresses, and a from-condition is built from them.
 */
using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Core.Rules;
using Velnelin.Plugins.Rules.Views;
using Velnelin.Plugins.Rules.Views.WizardPages;
using Xunit;

namespace Velnelin.Tests
{
    public class RuleWizardStateTests
    {
        static IRulePartProviderRepository Repository()
        {
            // The part provider is added before the repository, and the repository is then fetched
            // through its interface.
            PluginContext context = new PluginContext();
            context.AddPlugin(new MessageRulePartProvider());
            context.AddPlugin(new RulePartProviderRepository());
            return context.GetPlugin<IRulePartProviderRepository>();
        }

        /// <summary>
        /// Returns the CreatePrototype result of the first offered part of type T, or null when
        /// none is offered.
        /// </summary>
        static T Find<T>(IEnumerable<IRuleCondition> parts) where T : class
        {
            foreach (IRuleCondition part in parts)
                if (part is T)
                    return (T)part.CreatePrototype();
            return null;
        }

        [Fact]
        public void DirectionOffersThePartsForIt()
        {
            RuleWizardState state = new RuleWizardState(Repository());
            state.Direction = ContentDirection.Inbound;

            Assert.NotEmpty(state.PartProvider.Conditions);
            Assert.NotEmpty(state.PartProvider.Actions);
            // Each offered condition must include Inbound in its supported directions; a zero AND
            // result would equal Invalid.
            foreach (IRuleCondition condition in state.PartProvider.Conditions)
                Assert.NotEqual(ContentDirection.Invalid, condition.SupportedDirections & ContentDirection.Inbound);
        }

        [Fact]
        public void WizardStateBuildsTheRuleFromTheChosenParts()
        {
            RuleWizardState state = new RuleWizardState(Repository());
            state.Direction = ContentDirection.Inbound;
            state.RuleName = "From the boss";
            state.Enabled = false;

            MessageFromCondition from = Find<MessageFromCondition>(state.PartProvider.Conditions);
            from.WordList.Add("boss@example.com");
            IRuleAction delete = null;
            // If more than one delete action is offered, the last one's prototype is used.
            foreach (IRuleAction action in state.PartProvider.Actions)
                if (action is MessageActionDelete)
                    delete = (IRuleAction)action.CreatePrototype();

            // No exception conditions are passed, and the final string is the rule's description.
            Rule rule = state.CreateRule(new IRuleCondition[] { from }, new IRuleAction[] { delete }, new IRuleCondition[0], "from 'boss@example.com' delete it");

            Assert.Equal("From the boss", rule.Name);
            Assert.False(rule.Enabled);
            Assert.Equal(ContentDirection.Inbound, rule.Direction);
            Assert.Equal(VelnelinContentTypes.Message.Type, rule.SupportedContentType.Type);
            Assert.Same(from, Assert.Single(rule.Conditions));
            Assert.Same(delete, Assert.Single(rule.Actions));
            Assert.Empty(rule.Exceptions);

            // The rule keeps its parts' settings when it is stored and read back.
            IRule copy = rule.Copy();
            // The copy keeps the condition's type and its word list entry.
            MessageFromCondition copied = Assert.IsType<MessageFromCondition>(Assert.Single(copy.Conditions));
            Assert.Equal(new[] { "boss@example.com" }, new List<string>(copied.WordList));
        }
    }

    public class SimpleRuleCreationTests
    {
        [Fact]
        public void SenderBoxGivesEachAddressOnce()
        {
            // Display names and the quoted comma in "Team, all" must not split entries, and the
            // repeated boss address is kept once, in order of first appearance.
            StringCollection senders = SimpleRuleCreationView.AddressesFromText(
                "Boss <boss@example.com>, \"Team, all\" <team@example.com>, boss@example.com");

            Assert.Equal(new[] { "boss@example.com", "team@example.com" }, new List<string>(senders));
        }

        [Fact]
        public void SenderConditionBuiltFromTheBoxMatchesTheSender()
        {
            StringCollection senders = SimpleRuleCreationView.AddressesFromText("Boss <boss@example.com>");
            MessageFromCondition condition = new MessageFromCondition(new List<string>(senders).ToArray());

            // The condition built from the parsed address validates, and its description names
            // that address.
            Assert.True(condition.ValidateState());
            Assert.Contains("boss@example.com", condition.GetStatefulDescription(condition.Description));
        }
    }
}
