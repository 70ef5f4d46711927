using Classifier.Bayesian;
using System.Collections.Generic;

namespace Velnelin.Core {
	/// <summary>
	/// Encapsulates a data provider suitable for storing Bayesian knowledge bases.
	/// </summary>
	public interface IClassificationDataProvider : IGenericDataProvider, IPlugin {
		/// <summary>
		/// Loads the word probabilities associated with a category.
		/// </summary>
		/// <param name="category">Category name.</param>
		/// <param name="wordProbabilities">Dictionary to store the word probabilities loaded into.</param>
		void LoadCategoryWordProbabilites( string category, IDictionary<string, WordProbability> wordProbabilities );

		/// <summary>
		/// Saves the word probabilities associated to a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="wordProbabilities">Word probabilities to store.</param>
		void SaveCategoryWordProbabilities( string category, IDictionary<string, WordProbability> wordProbabilities );

		/// <summary>
		/// Clears the knowledge base.
		/// </summary>
		void ClearKnowledgeBase();

		/// <summary>
		/// Loads the number of recorded trainings.
		/// </summary>
		/// <param name="spamTrainings">Pre-allocated integer to store the number of spam trainings.</param>
		/// <param name="nonSpamTrainings">Pre-allocated integer to store the number of non-spam trainings.</param>
		/// <param name="phishTrainings">Pre-allocated integer to store the number of phish trainings.</param>
		/// <param name="nonPhishTrainings">Pre-allocated integer to store the number of non-phish trainings.</param>
		void LoadTrainingCounters( out int spamTrainings, out int nonSpamTrainings, out int phishTrainings, out int nonPhishTrainings );

		/// <summary>
		/// Updates the number of recorded trainings.
		/// </summary>
		/// <param name="spamTrainings">Number of spam trainings.</param>
		/// <param name="nonSpamTrainings">Number of non-spam trainings.</param>
		/// <param name="phishTrainings">Number of phish trainings.</param>
		/// <param name="nonPhishTrainings">Number of non-phish trainings.</param>
		void UpdateTrainingCounters( int spamTrainings, int nonSpamTrainings, int phishTrainings, int nonPhishTrainings );

		/// <summary>
		/// Returns the new phishing entries of the specified collection.
		/// </summary>
		/// <param name="entries">Phishing entries.</param>
		/// <returns>Collection of new phishing entries.</returns>
		IPhishingEntryCollection GetNewPhishingEntries( IPhishingEntryCollection entries );
	}
}
