// Stand-in for the classifier library's BayesianClassifier: naive Bayes over the word counts of the store it is given.
using System;
using System.Collections.Generic;

namespace Classifier.Bayesian
{
	public class BayesianClassifier
	{
		/// <summary>How many of the most telling words of a text are combined.</summary>
		const int InterestingWords = 15;
		const int MinimumWordLength = 2;

		readonly IWordsDataSource wordsDataSource_;
		readonly ITokenizer tokenizer_;
		readonly IStopWordProvider stopWordProvider_;
		double matchCutoff_ = 0.9;

		public BayesianClassifier(IWordsDataSource wordsDataSource, ITokenizer tokenizer, IStopWordProvider stopWordProvider)
		{
			if (wordsDataSource == null)
				throw new ArgumentNullException("wordsDataSource");
			if (tokenizer == null)
				throw new ArgumentNullException("tokenizer");
			if (stopWordProvider == null)
				throw new ArgumentNullException("stopWordProvider");

			wordsDataSource_ = wordsDataSource;
			tokenizer_ = tokenizer;
			stopWordProvider_ = stopWordProvider;
		}

		public IWordsDataSource WordsDataSource
		{
			get { return wordsDataSource_; }
		}

		/// <summary>A text whose match probability reaches the cutoff is a match.</summary>
		public void SetMatchCutoff(double cutoff)
		{
			if (cutoff < 0 || cutoff > 1)
				throw new ArgumentOutOfRangeException("cutoff", cutoff, "The cutoff must lie between 0 and 1.");
			matchCutoff_ = cutoff;
		}

		/// <summary>Counts every distinct word of the input once as a match of the category.</summary>
		public void TeachMatch(string category, string input)
		{
			Teach(category, input, true);
		}

		/// <summary>Counts every distinct word of the input once as a non-match of the category.</summary>
		public void TeachNonMatch(string category, string input)
		{
			Teach(category, input, false);
		}

		public bool IsMatch(string category, string input)
		{
			return Classify(category, input) >= matchCutoff_;
		}

		void Teach(string category, string input, bool match)
		{
			List<string> words = Words(input);
			ICategorisedWordsDataSource categorised = wordsDataSource_ as ICategorisedWordsDataSource;
			if (categorised != null)
			{
				if (match)
					categorised.AddMatch(category, words);
				else
					categorised.AddNonMatch(category, words);
				return;
			}

			foreach (string word in words)
			{
				if (match)
					wordsDataSource_.AddMatch(word);
				else
					wordsDataSource_.AddNonMatch(word);
			}
		}

		/// <summary>
		/// The probability that the input belongs to the category: the most telling known words
		/// (those whose probability lies furthest from 0.5) are combined as independent evidence,
		/// P = prod(p) / (prod(p) + prod(1 - p)). With no known word the result is 0.5.
		/// </summary>
		double Classify(string category, string input)
		{
			List<string> words = Words(input);
			List<double> probabilities = new List<double>();

			ICategorisedWordsDataSource categorised = wordsDataSource_ as ICategorisedWordsDataSource;
			if (categorised != null)
			{
				foreach (WordProbability wp in categorised.GetWordProbabilities(category, words))
					probabilities.Add(wp.Probability);
			}
			else
			{
				foreach (string word in words)
				{
					WordProbability wp = wordsDataSource_.GetWordProbability(word);
					if (wp != null)
						probabilities.Add(wp.Probability);
				}
			}

			if (probabilities.Count == 0)
				return 0.5;

			probabilities.Sort(delegate(double a, double b) { return Math.Abs(b - 0.5).CompareTo(Math.Abs(a - 0.5)); });
			int count = Math.Min(InterestingWords, probabilities.Count);

			// Summed in logarithms so that long products do not underflow.
			double logMatch = 0;
			double logNonMatch = 0;
			for (int i = 0; i < count; i++)
			{
				logMatch += Math.Log(probabilities[i]);
				logNonMatch += Math.Log(1 - probabilities[i]);
			}
			return 1.0 / (1.0 + Math.Exp(logNonMatch - logMatch));
		}

		/// <summary>The distinct lower-case words of the input, without stop words and one-letter words.</summary>
		List<string> Words(string input)
		{
			List<string> result = new List<string>();
			HashSet<string> seen = new HashSet<string>();
			foreach (string token in tokenizer_.Tokenize(input ?? ""))
			{
				string word = token.ToLowerInvariant();
				if (word.Length < MinimumWordLength || stopWordProvider_.IsStopWord(word))
					continue;
				if (seen.Add(word))
					result.Add(word);
			}
			return result;
		}
	}
}
