namespace Velnelin.Core.Search
{
	/// <summary>
	/// Implements <see cref="ISearchOptions"/>. Options made without a match type start at
	/// <see cref="MatchType.Invalid"/>, which leaves their condition out of the search.
	/// </summary>
	public sealed class SearchOptions : ISearchOptions
	{
		public SearchOptions()
			: this(MatchType.Invalid)
		{
		}

		public SearchOptions(MatchType type)
			: this(type, MatchOptions.None)
		{
		}

		public SearchOptions(MatchType type, MatchOptions options)
		{
			type_ = type;
			options_ = options;
		}


		public MatchType Type
		{
			get { return type_; }
			set { type_ = value; }
		}

		public MatchOptions Options
		{
			get { return options_; }
			set { options_ = value; }
		}


		MatchType type_;
		MatchOptions options_;
	}
}
