using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Find conditions that might be used for matching
	/// </summary>
	public interface ISearchConditionCollection : ITypedCollection<ISearchCondition>
	{
		/// <summary>
		/// Gets condition by id
		/// </summary>
		/// <param name="id">Condition identifier</param>
		/// <returns>Found condition or null if not found</returns>
		ISearchCondition GetById(Guid id);

		/// <summary>
		/// This method gets condition for specified field
		/// </summary>
		/// <param name="field">Field</param>
		/// <returns>Condition or null if no condition found</returns>
		ISearchCondition GetBySearchField(ISearchField field);
	}
}
