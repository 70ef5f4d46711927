/*
 * Event signatures that hand a rule or a rule template directly to the handler.
 */
namespace Velnelin.Core {
	public delegate void RuleReceivedEventHandler(object sender, IRule rule);

	public delegate void RuleTemplateReceivedEventHandler(object sender, IRuleTemplate ruleTemplate);
}
