// Stand-in for the classifier library's Bayesian part: word counts, their data sources and the classifier.
using System;
using System.Collections.Generic;

namespace Classifier.Bayesian
{
    /// <summary>
    /// How often a word was seen in texts that match a category and in texts that do not. A
    /// probability made from counts that were never stored is New; a changed one is Dirty.
    /// </summary>
    public class WordProbability
    {
        /// <summary>The probability given to a word with no counts.</summary>
        internal const double NEUTRAL_PROBABILITY = 0.5;
        internal const double LOWER_BOUND = 0.01;
        internal const double UPPER_BOUND = 0.99;

        public WordProbability(string category, string word, long matchingCount, long nonMatchingCount)
        {
            Category = category;
            Word = word;
            MatchingCount = matchingCount;
            NonMatchingCount = nonMatchingCount;
            New = true;
        }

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
        /// The share of matching sightings, kept between LOWER_BOUND and UPPER_BOUND so that no single
        /// word decides a text alone; NEUTRAL_PROBABILITY when the word was never seen.
        /// </summary>
        public double Probability
        {
            get
            {
                long total = MatchingCount + NonMatchingCount;
                if (total <= 0)
                    return NEUTRAL_PROBABILITY;
                double p = (double)MatchingCount / total;
                return Math.Max(LOWER_BOUND, Math.Min(UPPER_BOUND, p));
            }
        }

        public override string ToString()
        {
            return string.Format("[{0}] {1}: {2}/{3}", Category, Word, MatchingCount, NonMatchingCount);
        }
    }

    /// <summary>Keeps word counts for one category.</summary>
    public interface IWordsDataSource
    {
        WordProbability GetWordProbability(string word);
        void AddMatch(string word);
        void AddNonMatch(string word);
    }

    /// <summary>Keeps word counts per category, one word or a batch of words at a time.</summary>
    public interface ICategorisedWordsDataSource : IWordsDataSource
    {
        WordProbability GetWordProbability(string category, string word);
        IList<WordProbability> GetWordProbabilities(string category, IList<string> words);
        void AddMatch(string category, string word);
        void AddNonMatch(string category, string word);
        void AddMatch(string category, IList<string> words);
        void AddNonMatch(string category, IList<string> words);
        void FlushWordProbabilities();
    }

    /// <summary>
    /// A naive Bayes classifier. Teaching counts each distinct word of a text (stop words left out)
    /// once as matching or not matching the category. Classifying combines the probabilities of the
    /// known words of a text, p1..pn, into p1...pn / (p1...pn + (1-p1)...(1-pn)); a text is a match
    /// when that is at least the cutoff.
    /// </summary>
    public class BayesianClassifier
    {
        public const double DEFAULT_CUTOFF = 0.9;

        private readonly IWordsDataSource wordsDataSource_;
        private readonly ITokenizer tokenizer_;
        private readonly IStopWordProvider stopWordProvider_;
        private double cutoff_ = DEFAULT_CUTOFF;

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

        public void SetMatchCutoff(double cutoff)
        {
            if (cutoff < 0 || cutoff > 1)
                throw new ArgumentOutOfRangeException("cutoff");
            cutoff_ = cutoff;
        }

        public void TeachMatch(string category, string input)
        {
            Teach(category, input, true);
        }

        public void TeachNonMatch(string category, string input)
        {
            Teach(category, input, false);
        }

        public bool IsMatch(string category, string input)
        {
            return Classify(category, input) >= cutoff_;
        }

        /// <summary>
        /// The combined probability that the input belongs to the category; NEUTRAL_PROBABILITY when
        /// none of its words is known.
        /// </summary>
        private double Classify(string category, string input)
        {
            if (category == null)
                throw new ArgumentNullException("category");
            IList<string> words = GetWords(input);
            if (words.Count == 0)
                return WordProbability.NEUTRAL_PROBABILITY;

            IList<WordProbability> probabilities = GetProbabilities(category, words);
            // Sums of logarithms keep long texts from running the products down to zero.
            double logMatch = 0, logNonMatch = 0;
            int known = 0;
            foreach (WordProbability wp in probabilities)
            {
                if (wp == null || wp.MatchingCount + wp.NonMatchingCount <= 0)
                    continue;
                double p = wp.Probability;
                logMatch += Math.Log(p);
                logNonMatch += Math.Log(1 - p);
                known++;
            }
            if (known == 0)
                return WordProbability.NEUTRAL_PROBABILITY;
            // p1...pn / (p1...pn + q1...qn) = 1 / (1 + e^(log q - log p))
            return 1.0 / (1.0 + Math.Exp(logNonMatch - logMatch));
        }

        private void Teach(string category, string input, bool match)
        {
            if (category == null)
                throw new ArgumentNullException("category");
            IList<string> words = GetWords(input);
            if (words.Count == 0)
                return;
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

        private IList<WordProbability> GetProbabilities(string category, IList<string> words)
        {
            ICategorisedWordsDataSource categorised = wordsDataSource_ as ICategorisedWordsDataSource;
            if (categorised != null)
                return categorised.GetWordProbabilities(category, words);
            List<WordProbability> result = new List<WordProbability>(words.Count);
            foreach (string word in words)
                result.Add(wordsDataSource_.GetWordProbability(word));
            return result;
        }

        /// <summary>The distinct words of the input that are not stop words.</summary>
        private IList<string> GetWords(string input)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(input))
                return result;
            HashSet<string> seen = new HashSet<string>();
            foreach (string word in tokenizer_.Tokenize(input))
            {
                if (word.Length == 0 || stopWordProvider_.IsStopWord(word))
                    continue;
                if (seen.Add(word))
                    result.Add(word);
            }
            return result;
        }
    }
}
