using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IRuleManagementView : IView, IDisposable
	{
        RuleCollection Rules { set; }

        /// <summary>
        /// Run Rules Now: the shell runs the rule over the mail already in a folder.
        /// </summary>
        event RuleReceivedEventHandler RunRuleRequested;
	}
}
