/*
 * Disposable view contract for a rule part that validates itself and returns the results.
 */
using System;

namespace Velnelin.Application.ObjectModel
{
	public interface IRulePartView : IView, IDisposable
	{
        IRulePartValidationResults ValidatePart();
	}
}
