// Stand-in for the classifier library's WordProbability: a word's match/non-match counts in a category.
using System;

namespace Classifier.Bayesian
{
	public class WordProbability
	{
		/// <summary>Weight of the neutral prior (Robinson's s) against the observed counts.</summary>
		const double PriorStrength = 1.0;
		/// <summary>What a word never seen is assumed to score (Robinson's x).</summary>
		const double NeutralProbability = 0.5;
		const double LowerBound = 0.01;
		const double UpperBound = 0.99;

		/// <summary>A word taught for the first time: not yet stored, so New.</summary>
		public WordProbability(string category, string word, long matchingCount, long nonMatchingCount)
			: this(Guid.Empty, category, word, matchingCount, nonMatchingCount)
		{
			New = true;
		}

		/// <summary>A word loaded from the store under its id.</summary>
		public WordProbability(Guid id, string category, string word, long matchingCount, long nonMatchingCount)
		{
			Id = id;
			Category = category;
			Word = word;
			MatchingCount = matchingCount;
			NonMatchingCount = nonMatchingCount;
		}

		public Guid Id { get; set; }
		public string Category { get; private set; }
		public string Word { get; private set; }
		public long MatchingCount { get; set; }
		public long NonMatchingCount { get; set; }
		public bool New { get; set; }
		public bool Dirty { get; set; }

		/// <summary>
		/// How strongly the word points to a match: the share of matches among the word's
		/// occurrences, pulled towards 0.5 while the word has been seen only a few times, and
		/// kept within [0.01, 0.99] so that no single word decides alone.
		/// </summary>
		public double Probability
		{
			get
			{
				double total = MatchingCount + NonMatchingCount;
				if (total <= 0)
					return NeutralProbability;
				double observed = MatchingCount / total;
				double p = (PriorStrength * NeutralProbability + total * observed) / (PriorStrength + total);
				return Math.Max(LowerBound, Math.Min(UpperBound, p));
			}
		}
	}
}
