namespace Velnelin.Core.TextParsing
{
	/// <summary>Helper class to hold character constants</summary>
	public static class Symbols
	{
		/// <summary>Null character</summary>
		public const char Null			= '\0';

		/// <summary>Quote character</summary>
		public const char Quote			= '\"';

		/// <summary>Apostrophe character</summary>
		public const char Apos			= '\'';

		/// <summary>Underscore character</summary>
		public const char Underscore	= '_';

		/// <summary>Back slash character</summary>
		public const char BackSlash		= '\\';

		/// <summary>Carriage return character</summary>
		public const char Cr			= '\r';

		/// <summary>Line feed character</summary>
		public const char Lf			= '\n';

		/// <summary>Sharp character</summary>
		public const char Sharp			= '#';

		/// <summary>Less then character</summary>
		public const char OpenTag		= '<';

		/// <summary>Greater then character</summary>
		public const char CloseTag		= '>';

		/// <summary>Open array bracket</summary>
		public const char OpenBracket	= '[';

		/// <summary>Close array bracket</summary>
		public const char CloseBracket	= ']';

		/// <summary>Open curly bracket</summary>
		public const char OpenCurly		= '{';

		/// <summary>Close curly bracket</summary>
		public const char CloseCurly	= '}';

		/// <summary>Open brace</summary>
		public const char OpenBrace	= '(';

		/// <summary>Close brace</summary>
		public const char CloseBrace	= ')';
	}
}
