using System.Runtime.CompilerServices;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents text matching
	/// </summary>
	public sealed class TextMatching
	{
		/// <summary>
		/// Both fields are assigned only in the constructor, so an instance never changes after
		/// creation and the shared Default can be handed out freely.
		/// </summary>
		private TextMatchingKind kind_;
		private TextMatchingOptions options_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="kind">Kind</param>
		public TextMatching( TextMatchingKind kind )
			: this( kind, TextMatchingOptions.None )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="kind">Kind</param>
		/// <param name="options">Options</param>
		public TextMatching( TextMatchingKind kind, TextMatchingOptions options )
		{
			this.kind_ = kind;
			this.options_ = options;
		}

		/// <summary>
		/// Gets what kind of matching should be made on textual data. Possible values: <see cref="TextMatchingKind"/>
		/// </summary>
		public TextMatchingKind Kind
		{
			get { return this.kind_; }
		}

		/// <summary>
		/// Gets options. Possible values: <see cref="TextMatchingOptions"/>.
		/// </summary>
		public TextMatchingOptions Options
		{
			get { return this.options_; }
		}

		/// <summary>
		/// Represents default matching, which is exact text matching, case & diactric sensitive, space sensitive, kana-width-sensitive.
		/// </summary>
		public static readonly TextMatching Default = new TextMatching( TextMatchingKind.Exact );
	}
}
