using Classifier.Bayesian;

namespace Velnelin.Core {
	/// <summary>
	/// Defines a manager for handling and maintaining classification categories.
	/// </summary>
	public interface IClassificationManager {
		#region match functions
		/// <summary>
		/// Teaches that certain input belongs to a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="input">Input.</param>
		void TeachMatch( string category, string input );

		/// <summary>
		/// Teaches that certain message belongs to a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="message">Message.</param>
		void TeachMatch( string category, IMessage message );

		/// <summary>
		/// Teaches that certain input does not belong to a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="input">Input.</param>
		void TeachNonMatch( string category, string input );

		/// <summary>
		/// Teaches that certain message does not belong to a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="message">Message.</param>
		void TeachNonMatch( string category, IMessage message );

		/// <summary>
		/// Determines whether some input matches a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="input">Input.</param>
		/// <returns>True if a match occurs, false otherwise.</returns>
		bool IsMatch( string category, string input );

		/// <summary>
		/// Determines whether a message matches a category.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="message">Message.</param>
		/// <returns>True if a match occurs, false otherwise.</returns>
		bool IsMatch( string category, IMessage message );
		#endregion

		#region spam functions
		/// <summary>
		/// Teaches that certain input is spam.
		/// </summary>
		/// <param name="input">Input.</param>
		void TeachSpam( string input );

		/// <summary>
		/// Teaches that certain message is spam.
		/// </summary>
		/// <param name="message">Message.</param>
		void TeachSpam( IMessage message );

		/// <summary>
		/// Teaches that certain input is not spam.
		/// </summary>
		/// <param name="input">Input.</param>
		void TeachNonSpam( string input );

		/// <summary>
		/// Teaches that certain message is not spam.
		/// </summary>
		/// <param name="message">Message.</param>
		void TeachNonSpam( IMessage message );

		/// <summary>
		/// Determines whether some input is spam.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <returns>True if input is spam, false otherwise.</returns>
		bool IsSpam( string input );

		/// <summary>
		/// Determines whether a message is spam.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <returns>True if the message is spam, false otherwise.</returns>
		bool IsSpam( IMessage message );
		#endregion

		#region phish functions
		/// <summary>
		/// Teaches that a set of entries represent phish.
		/// </summary>
		/// <param name="phishes">Descriptors.</param>
		void BulkTeachPhish( IPhishingEntryCollection phishes );

		/// <summary>
		/// Teaches that certain input represents phish.
		/// </summary>
		/// <param name="input">Input.</param>
		void TeachPhish( string input );

		/// <summary>
		/// Teaches that certain message represents phish.
		/// </summary>
		/// <param name="message">Message.</param>
		void TeachPhish( IMessage message );

		/// <summary>
		/// Teaches that certain input does not represent phish.
		/// </summary>
		/// <param name="input">Input.</param>
		void TeachNonPhish( string input );

		/// <summary>
		/// Teaches that certain message does not represent phish.
		/// </summary>
		/// <param name="message">Message.</param>
		void TeachNonPhish( IMessage message );

		/// <summary>
		/// Determines whether some input represents phish.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <returns>True if input represents phish, false otherwise.</returns>
		bool IsPhish( string input );

		/// <summary>
		/// Determines whether a message represents phish.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <returns>True if the message is phish, false otherwise.</returns>
		bool IsPhish( IMessage message );
		#endregion

		/// <summary>
		/// Determines whether the provider is in spam training mode.
		/// </summary>
		bool InSpamTrainingMode { get; }

		/// <summary>
		/// Determines whether the provider is in phish training mode.
		/// </summary>
		bool InPhishTrainingMode { get; }

		/// <summary>
		/// Determines whether the provider needs to automatically train
		/// non-spam entities.
		/// </summary>
		bool NeedsAutomaticNonSpamTraining { get; }

		/// <summary>
		/// Determines whether the provider needs to automatically train
		/// non-phish entities.
		/// </summary>
		bool NeedsAutomaticNonPhishTraining { get; }

		/// <summary>
		/// Returns a SenderListAllowance value according to a message's sender and 
		/// the provider's sender lists.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <returns>SenderListAllowance value.</returns>
		SenderListAllowance GetSenderAllowance( IMessage message );

		/// <summary>
		/// Gets or sets the safe sender list.
		/// </summary>
		ISenderList SafeList { get; set; }

		/// <summary>
		/// Gets or sets the blocked sender list.
		/// </summary>
		ISenderList BlockedList { get; set; }

		/// <summary>
		/// Flushes the word probabilities table.
		/// </summary>
		void FlushWordProbabilities();

		/// <summary>
		/// Clears the knowledge base of all words.
		/// </summary>
		void ClearKnowledgeBase();
	}
}
