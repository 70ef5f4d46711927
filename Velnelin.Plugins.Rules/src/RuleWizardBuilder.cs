/*
 * Creates a six-page rule wizard once, in the constructor, and then only hands out references to
 * it. Each page and the wizard form are built when the builder is constructed. Pages are added to
 * the form's page collection in a fixed order: creation strategy, direction, conditions, actions,
 * exceptions, finish. Callers get the form through the IWizard interface. They can also reach each
 * page object directly to set it up or read it back.
 */
using Velnelin.Core.Rules;
using Velnelin.Application.UI.Controls;
using Velnelin.Plugins.Rules.Views.WizardPages;

namespace Velnelin.Plugins.Rules
{
    public class RuleWizardBuilder
    {
        private RuleCreationStrategyPage ruleCreationStrategy_;
        private RuleDirectionPage ruleDirection_;
        private ConditionsPage conditions_;
        private ActionsPage actions_;
        private ExceptionsPage exceptions_;
        private FinishPage finish_;

        /// <summary>
        /// The one form that holds all six pages, created once per builder and never replaced.
        /// </summary>
        private WizardForm wizard_;

        public RuleWizardBuilder()
        {
            ruleCreationStrategy_ = new RuleCreationStrategyPage();
            ruleDirection_ = new RuleDirectionPage();
            conditions_ = new ConditionsPage();
            actions_ = new ActionsPage();
            exceptions_ = new ExceptionsPage();
            finish_ = new FinishPage();

            wizard_ = new WizardForm();
            wizard_.Title = "Rule Wizard";

            // Add order sets each page's position in the collection, so reordering these calls
            // moves the pages.
            wizard_.Pages.Add(ruleCreationStrategy_);
            wizard_.Pages.Add(ruleDirection_);
            wizard_.Pages.Add(conditions_);
            wizard_.Pages.Add(actions_);
            wizard_.Pages.Add(exceptions_);
            wizard_.Pages.Add(finish_);
        }

        /// <summary>
        /// Returns the concrete form typed as IWizard, so callers see only that interface's
        /// members.
        /// </summary>
        public IWizard Wizard
        {
            get { return wizard_; }
        }

        public RuleCreationStrategyPage RuleCreationStrategy
        {
            get { return ruleCreationStrategy_; }
        }

        public RuleDirectionPage RuleDirection
        {
            get { return ruleDirection_; }
        }

        public ConditionsPage Conditions
        {
            get { return conditions_; }
        }

        public ActionsPage Actions
        {
            get { return actions_; }
        }

        public ExceptionsPage Exceptions
        {
            get { return exceptions_; }
        }

        public FinishPage Finish
        {
            get { return finish_; }
        }
    }
}
