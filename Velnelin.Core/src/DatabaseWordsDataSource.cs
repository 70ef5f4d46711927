/*
 * Keeps in-memory per-word match and non-match counts for the "spam" and "phish" categories,
 * loaded from the provider on first use and written back through FlushWordProbabilities. Every
 * read, update and flush of the dictionaries happens under guard_. Updates mark both the word and
 * its category dirty, and a flush saves only the categories with changes, then clears both flags.
 * Any other category name throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Classifier.Bayesian;
using Classifier;
using Velnelin.Core.Extensions;

namespace Velnelin.Core
{
	internal class DatabaseWordsDataSource : ICategorisedWordsDataSource
	{
		IClassificationDataProvider provider_;
		bool wordsLoaded_;
		bool spamWordsDirty_;
		bool phishWordsDirty_;
		Dictionary<string, WordProbability> spamWords_;
		Dictionary<string, WordProbability> phishWords_;
		object guard_ = new object();
		
		public DatabaseWordsDataSource(IClassificationDataProvider provider)
		{
			provider_ = provider;
		}

		#region ICategorisedWordsDataSource Members

		public IList<WordProbability> GetWordProbabilities(string category, IList<string> words)
		{
			category.EnsureNotNull("category");
			words.EnsureNotNull("words");

			EnsureWordsLoaded();

			if (category == "spam")
				return GetWordProbabilitiesImpl(spamWords_, words);

			if (category == "phish")
				return GetWordProbabilitiesImpl(phishWords_, words);

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Unknown words are skipped, so the result can be shorter than the input and its positions
		/// need not match: for ["free", "zzz"] where only "free" is known, one entry comes back.
		/// </summary>
		private IList<WordProbability> GetWordProbabilitiesImpl(Dictionary<string, WordProbability> probs, IList<string> words)
		{
			List<WordProbability> result = new List<WordProbability>();

			lock(guard_)
			{
				foreach (string w in words)
				{
					WordProbability prob = null;

					if (probs.TryGetValue(w, out prob))
						result.Add(prob);
				}
			}

			return result;
		}

		public void AddMatch(string category, IList<string> words)
		{
			category.EnsureNotNull("category");
			words.EnsureNotNull("words");

			EnsureWordsLoaded();

			if (category == "spam")
			{
				AddMatchNonMatchImpl(category, spamWords_, words, true, ref spamWordsDirty_);
			}
			else if (category == "phish")
			{
				AddMatchNonMatchImpl(category, phishWords_, words, true, ref phishWordsDirty_);
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		public void AddNonMatch(string category, IList<string> words)
		{
			category.EnsureNotNull("category");
			words.EnsureNotNull("words");

			EnsureWordsLoaded();

			if (category == "spam")
			{
				AddMatchNonMatchImpl(category, spamWords_, words, false, ref spamWordsDirty_);
			}
			else if (category == "phish")
			{
				AddMatchNonMatchImpl(category, phishWords_, words, false, ref phishWordsDirty_);
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// A word seen for the first time starts at counts 1/0 for a match or 0/1 for a non-match;
		/// a known word has one counter incremented. For example, AddMatch("free") followed by
		/// AddNonMatch("free") leaves 1/1. A word repeated in the list is counted once per
		/// occurrence. The dirty flag is passed by ref so one helper serves both categories.
		/// </summary>
		private void AddMatchNonMatchImpl(string category, Dictionary<string, WordProbability> probs, IList<string> words, bool match, ref bool whatsDirty)
		{
			lock(guard_)
			{
				long matching = match ? 1 : 0;
				long nonMatching = match ? 0 : 1;

				foreach(string w in words)
				{
					WordProbability prob = null;

					if (!probs.TryGetValue(w, out prob))
					{
						prob = new WordProbability(category, w, matching, nonMatching);

						probs.Add(w, prob);
					}
					else
					{
						if (match)
							++prob.MatchingCount;
						else
							++prob.NonMatchingCount;
					}

					prob.Dirty = true;
				}

				whatsDirty = true;
			}
		}

		public WordProbability GetWordProbability(string category, string word)
		{
			word.EnsureNotNull("word");

			List<string> words = new List<string>(1);
			words.Add(word);

			IList<WordProbability> result = GetWordProbabilities(category, words);

			// Returns null when the word has never been recorded in that category.
			if (result != null && result.Count > 0)
				return result[0];

			return null;
		}

		public void AddMatch(string category, string word)
		{
			word.EnsureNotNull("word");

			List<string> words = new List<string>(1);
			words.Add(word);

			AddMatch(category, words);
		}

		public void AddNonMatch(string category, string word)
		{
			word.EnsureNotNull("word");

			List<string> words = new List<string>(1);
			words.Add(word);

			AddNonMatch(category, words);
		}

		#endregion

		#region IWordsDataSource Members

		/// <summary>
		/// These single-word overloads pass the classifier's default category, so they succeed only
		/// if that name is one of the two handled here.
		/// </summary>
		public WordProbability GetWordProbability(string word)
		{
            return GetWordProbability(ICategorisedClassifier_Fields.DEFAULT_CATEGORY, word);
		}

		public void AddMatch(string word)
		{
            AddMatch(ICategorisedClassifier_Fields.DEFAULT_CATEGORY, word);
		}

		public void AddNonMatch(string word)
		{
            AddNonMatch(ICategorisedClassifier_Fields.DEFAULT_CATEGORY, word);
		}

		#endregion

		private void EnsureWordsLoaded()
		{
			if (!wordsLoaded_)
			{
				// The shell is told outside the lock: its Invoke waits for the UI thread, which
				// may itself be waiting for the lock in AddMatch or FlushWordProbabilities.
				ShowLoadingStatistics();

				try
				{
					lock(guard_)
					{
						// The check is repeated under the lock so that two threads passing the
						// first check load only once, although both show and hide the progress
						// message.
						if (!wordsLoaded_)
						{
							// Fresh dictionaries are made before loading, so after a failed load,
							// which leaves wordsLoaded_ false, the next call starts again from
							// empty.
							spamWords_ = new Dictionary<string, WordProbability>();
							phishWords_ = new Dictionary<string, WordProbability>();

							Configuration.IConfigurationManager cm = Velnelin.Core.Configuration.ConfigurationManager.Instance;

							provider_.LoadCategoryWordProbabilites("spam", spamWords_);
							provider_.LoadCategoryWordProbabilites("phish", phishWords_);

							wordsLoaded_ = true;
						}
					}
				}
				finally
				{
					// The progress message is hidden even when loading throws.
					HideLoadingStatistics();
				}
			}
		}

		private void ShowLoadingStatistics()
		{
            Velnelin.Core.Configuration.IConfigurationManager cm = Velnelin.Core.Configuration.ConfigurationManager.Instance;

            IShellShim shell = cm.PluginContext.Shell;

            // The UI changes are made on the shell's own thread through Invoke.
            shell.Invoke(
				new NoArgsDelegate(delegate()
                {
                    shell.OperationInProgress = true;

                    shell.ShowProgressMessage("Loading Junk filter statistics...");
				}));
		}

		private delegate void NoArgsDelegate();

		private void HideLoadingStatistics()
		{
            Velnelin.Core.Configuration.IConfigurationManager cm = Velnelin.Core.Configuration.ConfigurationManager.Instance;
            IShellShim shell = cm.PluginContext.Shell;
			
			shell.Invoke(
				new NoArgsDelegate(delegate()
                {
                    shell.HideProgressMessage();

                    shell.OperationInProgress = false;
				}));
		}

		public void FlushWordProbabilities()
		{
			// The lock is held while saving, so no update can slip in between a save and the
			// clearing of the flags. If a save throws, the flags stay set and the next flush tries
			// again.
			lock(guard_)
			{
				if (spamWordsDirty_)
					Flush("spam", spamWords_);

				if (phishWordsDirty_)
					Flush("phish", phishWords_);

				spamWordsDirty_ = phishWordsDirty_ = false;
			}
		}

		private void Flush(string categoryName, Dictionary<string, WordProbability> words)
		{
			provider_.SaveCategoryWordProbabilities(categoryName, words);
		}
	}
}
