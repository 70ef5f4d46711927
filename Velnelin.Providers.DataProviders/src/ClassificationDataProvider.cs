/*
 * Forwards the Bayesian classifier's per-category word probability tables, its spam and phishing
 * training counters and its phishing entry lookups to the transactional persistence provider
 * fetched in Initialize. The category and phishing calls add the current user, while the counter
 * calls are global to the provider. Initialize must run before any storage method, since each one
 * dereferences provider_.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;

using Classifier.Bayesian;

namespace Velnelin.Providers.DataProviders
{
	public sealed class ClassificationDataProvider : PluginBase, IClassificationDataProvider
	{
		public ClassificationDataProvider() 
			: base(new Guid("{76a0b548-7d57-417c-bd40-158a833ea775}"), "ClassificationDataProvider", "Text classification data provider")
		{
		}

		protected override void Initialize()
		{
			// Every storage method below depends on this field, and until Initialize has run it is
			// null.
			provider_ = Context.GetPlugin<ITransactionalPersistenceProvider>();
		}

		public Type[] SupportedTypes
		{
			get
			{
				return new Type[] 
				{ 
					typeof(WordProbability)
				};
			}
		}

		public void LoadCategoryWordProbabilites(string category, IDictionary<string, WordProbability> wordProbabilities)
		{
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(wordProbabilities, "wordProbabilities");

			// Both arguments are checked before the current user is read, so a null category or
			// dictionary fails without touching storage.
			provider_.LoadCategoryWordProbabilites(Context.CurrentUser, category, wordProbabilities);
		}

		public void SaveCategoryWordProbabilities(string category, IDictionary<string, WordProbability> wordProbabilities)
		{
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(wordProbabilities, "wordProbabilities");

			provider_.SaveCategoryWordProbabilities(Context.CurrentUser, category, wordProbabilities);
		}

		public void ClearKnowledgeBase()
		{
			provider_.ClearClassificationKnowledgeBase(Context.CurrentUser);
			// Resetting all four counters to zero keeps the training totals in line with the
			// emptied knowledge base; if the clear call throws, the counters are left as they
			// were.
			UpdateTrainingCounters(0, 0, 0, 0);

		}

		public void LoadTrainingCounters(out int spamTrainings, out int nonSpamTrainings, out int phishTrainings, out int nonPhishTrainings)
		{
			// Unlike the per-category calls, the counter calls pass no user to the provider.
			provider_.LoadTrainingCounters(out spamTrainings, out nonSpamTrainings, out phishTrainings, out nonPhishTrainings);
		}

		public void UpdateTrainingCounters(int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings)
		{
			provider_.UpdateTrainingCounters(spamTrainings, nonSpamTrainings, phishTrainings, nonPhishTrainings);
		}

		public IPhishingEntryCollection GetNewPhishingEntries(IPhishingEntryCollection entries)
		{
			Utility.EnsureNotNull(entries, "entries");

			return provider_.GetNewPhishingEntries(Context.CurrentUser, entries);
		}

		private ITransactionalPersistenceProvider provider_;
	}
}
