/*
 * An enumerable store of topics that can look up a topic by its string id and remove it by that
 * id.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ITopicRepository.cs#3 $

namespace Velnelin.Core {
	using System.Collections.Generic;

	public interface ITopicRepository : IEnumerable<ITopic> {
		ITopic GetById(string id);
		void RemoveById(string id);
	}
}
#endregion
