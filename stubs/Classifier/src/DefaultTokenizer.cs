// Stand-in for the classifier library's DefaultTokenizer: splits text into words at every non-letter, non-digit.
using System.Collections.Generic;
using System.Text;

namespace Classifier
{
	public class DefaultTokenizer : ITokenizer
	{
		/// <summary>Words are runs of letters and digits; everything else separates them.</summary>
		public const int BREAK_ON_WORD_BREAKS = 1;

		/// <summary>Word-break splitting is the only mode there is, so the setting changes nothing.</summary>
		public DefaultTokenizer(int tokenizerConfig)
		{
		}

		public string[] Tokenize(string input)
		{
			List<string> words = new List<string>();
			if (string.IsNullOrEmpty(input))
				return words.ToArray();

			StringBuilder word = new StringBuilder();
			foreach (char c in input)
			{
				if (char.IsLetterOrDigit(c))
				{
					word.Append(c);
				}
				else if (word.Length > 0)
				{
					words.Add(word.ToString());
					word.Length = 0;
				}
			}
			if (word.Length > 0)
				words.Add(word.ToString());
			return words.ToArray();
		}
	}
}
