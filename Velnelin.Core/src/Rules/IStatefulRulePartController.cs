using System;
using System.Windows.Forms;

namespace Velnelin.Core.Rules
{
	/// <summary>
	/// Provides rule parts with external state
	/// </summary>
	public interface IStatefulRulePartController
	{
		/// <summary>
		/// This method will be executed if rule is executed
		/// </summary>
		/// <param name="rulePart">Stateful rule part</param>
		/// <param name="parentWindow">Parent window</param>
		/// <returns>True indicates that rule must be executed</returns>
		bool Execute(IStatefulRulePart rulePart, IWin32Window parentWindow);
	}

	/// <summary>
	/// Repository for stateful rule part controllers
	/// </summary>
	/// <remarks>Register controllers in this repository so they can be accessed by other components</remarks>
	public interface IStatefulRulePartControllerRepository : IPlugin
	{
		/// <summary>
		/// Registers new controller
		/// </summary>
		/// <param name="rulePartType">Stateful rule part</param>
		/// <param name="controller">Controller that handles rule's state</param>
		void AddController(Type rulePartType, IStatefulRulePartController controller);

		/// <summary>
		/// Gets controller that handles specified part of the rule
		/// </summary>
		/// <param name="rulePartType">Substance that needs it's controller</param>
		IStatefulRulePartController GetController(Type rulePartType);
	}
}
