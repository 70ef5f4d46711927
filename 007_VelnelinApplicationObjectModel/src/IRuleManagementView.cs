using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IRuleManagementView : IView, IDisposable
	{
        RuleCollection Rules { set; }
	}
}
