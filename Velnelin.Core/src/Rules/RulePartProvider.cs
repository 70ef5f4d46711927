/*
 * Holds the three parts of a rule — conditions, actions and exceptions — as collections created
 * once in the constructor and never replaced. The public properties return the concrete collection
 * types. The explicit IRulePartProvider members return the same instances typed as interfaces, so
 * changes made through either view are seen by both. Exceptions use the condition collection type,
 * so an exception is built the same way as a condition.
 */
namespace Velnelin.Core.Rules
{
    public class RulePartProvider : IRulePartProvider
    {
        private RuleConditionCollection conditions_;
        private RuleActionCollection actions_;
        private RuleConditionCollection exceptions_;

        public RulePartProvider() 
        { 
            // All three collections are created here, so none of the properties ever returns null.
            this.conditions_ = new RuleConditionCollection();
            this.actions_ = new RuleActionCollection();
            this.exceptions_ = new RuleConditionCollection();
		}

        public RuleConditionCollection Conditions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.conditions_;
            }
        }

        public RuleActionCollection Actions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.actions_;
            }
        }

        public RuleConditionCollection Exceptions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.exceptions_;
            }
        }
		
		#region IRulePartProvider Members
        IRuleConditionCollection IRulePartProvider.Conditions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.conditions_;
            }
        }

        IRuleActionCollection IRulePartProvider.Actions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.actions_;
            }
        }

        IRuleConditionCollection IRulePartProvider.Exceptions
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.exceptions_;
            }
        }
        #endregion
	}
}
