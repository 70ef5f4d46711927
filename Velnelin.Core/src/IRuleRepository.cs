/*
 * An enumerable store of rules that can look up a rule by its string id and remove it by that id.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleRepository.cs#3 $

namespace Velnelin.Core {
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public interface IRuleRepository : IEnumerable<IRule> {
		IRule GetById(string id);
		void RemoveById(string id);
	}
}
#endregion
