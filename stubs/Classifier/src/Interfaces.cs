// Stand-in for the classifier library's interfaces: tokenizer, stop words and the word store.
using System.Collections.Generic;

namespace Classifier
{
	/// <summary>Splits text into words.</summary>
	public interface ITokenizer
	{
		string[] Tokenize(string input);
	}

	/// <summary>Tells which words carry no meaning for classification.</summary>
	public interface IStopWordProvider
	{
		bool IsStopWord(string word);
	}

	/// <summary>Names shared by categorised classifiers.</summary>
	public static class ICategorisedClassifier_Fields
	{
		/// <summary>The category the single-category calls of a word store stand for.</summary>
		public const string DEFAULT_CATEGORY = "DEFAULT";
	}
}

namespace Classifier.Bayesian
{
	/// <summary>A store of per-word match/non-match counts for one (default) category.</summary>
	public interface IWordsDataSource
	{
		/// <summary>The counts for a word, or null when the word was never taught.</summary>
		WordProbability GetWordProbability(string word);
		void AddMatch(string word);
		void AddNonMatch(string word);
	}

	/// <summary>A word store keeping counts per category, with batch calls.</summary>
	public interface ICategorisedWordsDataSource : IWordsDataSource
	{
		WordProbability GetWordProbability(string category, string word);
		void AddMatch(string category, string word);
		void AddNonMatch(string category, string word);

		/// <summary>The counts of those words that the store knows; unknown words are left out.</summary>
		IList<WordProbability> GetWordProbabilities(string category, IList<string> words);
		void AddMatch(string category, IList<string> words);
		void AddNonMatch(string category, IList<string> words);

		/// <summary>Writes changed counts to the backing store.</summary>
		void FlushWordProbabilities();
	}
}
