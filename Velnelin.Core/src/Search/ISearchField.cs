using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Search field types
	/// </summary>
	public enum SearchFieldType
	{
		/// <summary>String data type</summary>
		String,

		/// <summary>Number data type</summary>
		Number,

		/// <summary>Date and time type</summary>
		DateTime,

		/// <summary>Boolean type</summary>
		Boolean,

		/// <summary>List of idenifiers</summary>
		IdList,

		/// <summary>Relative date range type</summary>
		RelativeDateRange,

		/// <summary>Color</summary>
		Color
	}

	/// <summary>
	/// Conditions are always applied on search fields, the reason for that
	/// is that condition is essentially an identifier for the search field.
	/// But you can have more then one condition for each search field.
	/// </summary>
	public interface ISearchField
	{
		/// <summary>
		/// Gets a type of field's data
		/// </summary>
		SearchFieldType Type { get; }

		/// <summary>
		/// Gets a flags of supported matching types
		/// </summary>
		MatchType AllowedMatchTypes { get; }

		/// <summary>
		/// Field name, this is the actual property name that will be matched
		/// to condition values.
		/// </summary>
		string Name { get; }
	}
}
