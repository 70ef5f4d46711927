/*
 * Base for stored search-condition settings. It pairs a required search condition with the options
 * for applying it, and it keeps two untyped slots for the condition's parameter values. Every
 * instance is a data item of kind VirtualSearchFolderData, and writing either slot marks the item
 * dirty so the change can be persisted. Derived types put typed views over the two slots.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Core.Search
{
	/// <summary>This type provides the basic functionality for a type that stores information about a search condition.</summary>
	public abstract class SearchConditionDataBase : DataItem, ISearchConditionData
	{
		/// <summary>Initializes a new instance of the <see cref="SearchConditionDataBase"/> class.</summary>
		/// <param name="condition">The <see cref="ISearchCondition"/> that this instance is associated with. May not be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="condition"/> is <see langword="null"/>.</exception>
		protected SearchConditionDataBase(ISearchCondition condition)
			: this(condition, new SearchOptions())
		{
		}


		/// <summary>Initializes a new instance of the <see cref="SearchConditionDataBase"/> class.</summary>
		/// <param name="condition">The <see cref="ISearchCondition"/> that this instance is associated with. May not be null.</param>
		/// <param name="options">The <see cref="SearchOptions"/> that determine how <paramref name="condition"/> is applied. May not be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="condition"/> is <see langword="null"/>, or <paramref name="options"/> is <see langword="null"/>.</exception>
		protected SearchConditionDataBase(ISearchCondition condition, ISearchOptions options)
			: base(DataItemKind.VirtualSearchFolderData)
		{
			// Both arguments are required; when no options are given, the one-argument constructor
			// supplies a new SearchOptions.
			Utility.EnsureNotNull(condition, "condition");
			Utility.EnsureNotNull(options, "options");
			cond_ = condition;
			opts_ = options;
		}


		/// <summary>Gets the <see cref="ISearchCondition"/> that this instance is associated with.</summary>
		public ISearchCondition Condition
		{
			get { return cond_; }
		}
		/// <summary>Gets the <see cref="ISearchOptions"/> that determine how <see cref="Condition"/> is applied.</summary>
		public ISearchOptions Options
		{
			get { return opts_; }
		}
		/// <summary>Gets or sets the <see cref="ISearchCondition"/>'s value1 parameter storage.</summary>
		public object Value1
		{
			get { return val1_; }
			// Any value, including null, is accepted, and the item is flagged dirty even when the
			// value does not change.
			set
			{
				val1_ = value;
				Dirty = true;
			}
		}
		/// <summary>Gets or sets the <see cref="ISearchCondition"/>'s value2 parameter storage.</summary>
		public object Value2
		{
			get { return val2_; }
			set
			{
				val2_ = value;
				Dirty = true;
			}
		}


		ISearchCondition cond_;
		ISearchOptions opts_;
		/// <summary>
		/// Untyped parameter slots whose meaning and type depend on the condition; both start as
		/// null.
		/// </summary>
		object val1_, val2_;
	}
}
