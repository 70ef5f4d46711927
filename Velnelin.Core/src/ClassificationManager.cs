/*
 * Wraps one Bayesian classifier to teach and test text against named categories, with spam and
 * phish built in, and counts trainings to decide when a category leaves training mode. Message
 * overloads reduce a message to its plain-text body, or else its HTML body, and then call the
 * string methods, which check arguments and call the lazily built classifier. Training counters
 * are read from the classification data provider on first use, then changed and written back under
 * guard_. Safe and blocked sender lists come from the user-defined data provider, are copied in
 * and out, and are saved under listsGuard_.
 */
using System;
using System.IO;
using System.Text;

using Classifier;
using Classifier.Bayesian;

using Velnelin.Core.Configuration;

using static Velnelin.Core.BugTracker;

namespace Velnelin.Core
{
	/// <summary>
	/// Implementation of IClassificationManager.
	/// </summary>
	public class ClassificationManager : IClassificationManager
	{
		//-------------------------------------------------------------------
		// Well-known categories

		public const string SpamCategoryName = "spam";
		public const string PhishCategoryName = "phish";

		//-------------------------------------------------------------------
		// Training mode thresholds

		private const int MinimumSpamTrainings = 100;
		/// <summary>
		/// A category stays in training mode until both its match and non-match counters reach
		/// these values; for example, 100 spam and 99 non-spam trainings still count as training
		/// mode.
		/// </summary>
		private const int MinimumPhishTrainings = 100;

		//-------------------------------------------------------------------
		// Consructors

		public ClassificationManager()
		{
		}//ctor

		//-------------------------------------------------------------------
		// IClassificationManager implementation

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachMatch(string category, string input)
		{
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(input, "input");
			// The Classifier property builds the shared classifier on first use, so the first
			// teach or match call also pays for loading stop words and wiring up the data source.
			Classifier.TeachMatch(category, input);
		}//TeachMatch

		public void TeachMatch(string category, IMessage message)
		{
			// GetMessageBody throws for a null message before any teaching happens.
			TeachMatch(category, GetMessageBody(message));
		}//TeachMatch

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachSpam(string input)
		{
			TeachMatch(SpamCategoryName, input);
		}//TeachSpam

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachSpam(IMessage message)
		{
			// The IMessage overloads of TeachSpam, TeachNonSpam, TeachPhish and TeachNonPhish also
			// raise the persisted counters; the string overloads only teach the classifier.
			TeachMatch(SpamCategoryName, message);

			// Flushing inside the same lock writes all four counters as one consistent set and
			// keeps concurrent teach calls from interleaving their increments.
			lock (guard_)
			{
				EnsureTrainingCountsAreLoaded();
				spamTrainings_++;
				FlushTrainingCounters();
			}
		}//TeachSpam

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachNonMatch(string category, string input)
		{
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(input, "input");
			Classifier.TeachNonMatch(category, input);
		}//TeachNonMatch

		public void TeachNonMatch(string category, IMessage message)
		{
			TeachNonMatch(category, GetMessageBody(message));
		}//TeachNonMatch

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachNonSpam(string input)
		{
			TeachNonMatch(SpamCategoryName, input);
		}//TeachNonSpam

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachNonSpam(IMessage message)
		{
			// throws
			TeachNonMatch(SpamCategoryName, GetMessageBody(message));

			lock (guard_)
			{
				EnsureTrainingCountsAreLoaded();
				nonSpamTrainings_++;
				FlushTrainingCounters();
			}
		}//TeachNonSpam

		/// <summary>
		/// Teaches the entries the provider returns, one text per entry, while the shell shows an
		/// operation in progress and gets a chance to yield between entries.
		/// </summary>
		public void BulkTeachPhish(IPhishingEntryCollection phishes)
		{
			Utility.EnsureNotNull(phishes, "phishes");

			IShellShim shell = ConfigurationManager.Instance.PluginContext.Shell;
			// This is reset in the finally block, so the flag is cleared even when teaching fails.
			shell.OperationInProgress = true;

			try
			{
				IClassificationDataProvider provider = ClassificationProvider;
				// Only the collection returned by GetNewPhishingEntries is taught and counted; the
				// argument itself is not enumerated here.
				IPhishingEntryCollection newPhishes = provider.GetNewPhishingEntries(phishes);

				shell.Yield();

				// No need to lock here; we will increment the counters all at once when we're done
				int nTeachedPhishes = 0;

				StringBuilder s = new StringBuilder(1024);
				foreach (IPhishingEntry phish in newPhishes)
				{
					// One builder is reused for every entry; each text is the subject, a space and
					// the body excerpt, so subject "Verify" and excerpt "Click here" give "Verify
					// Click here".
					s.Length = 0;
					s.Append(phish.Subject);
					s.Append(' ');
					s.Append(phish.BodyExcerpt);

					// The string overload of TeachPhish leaves the counters alone; they are raised
					// once, after the loop.
					TeachPhish(s.ToString());

					++nTeachedPhishes;
					shell.Yield();
				}

				// If an exception leaves the loop early, control goes to the catch and skips this
				// block, so entries already taught are not added to phishTrainings_.
				lock (guard_)
				{
					EnsureTrainingCountsAreLoaded();
					phishTrainings_ += nTeachedPhishes;
					FlushTrainingCounters();
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and not rethrown, so callers get no sign that teaching
				// stopped.
				Logger.Error("Caught unhandled exception: " + ex.Message, ex);
			}
			finally
			{
				shell.OperationInProgress = false;
			}
		}

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachPhish(IMessage message)
		{
			TeachMatch(PhishCategoryName, message);

			lock (guard_)
			{
				EnsureTrainingCountsAreLoaded();
				phishTrainings_++;
				FlushTrainingCounters();
			}
		}//TeachPhish

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachNonPhish(IMessage message)
		{
			TeachNonMatch(PhishCategoryName, message);

			lock (guard_)
			{
				EnsureTrainingCountsAreLoaded();
				nonPhishTrainings_++;
				FlushTrainingCounters();
			}
		}//TeachNonPhish
		
		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachPhish(string input)
		{
			TeachMatch(PhishCategoryName, input);
		}//TeachPhish

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void TeachNonPhish(string input)
		{
			TeachNonMatch(PhishCategoryName, input);
		}//TeachNonPhish

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsMatch(string category, string input)
		{
			Utility.EnsureNotNull(category, "category");
			Utility.EnsureNotNull(input, "input");
			return Classifier.IsMatch(category, input);
		}//IsMatch

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsMatch(string category, IMessage message)
		{
			return IsMatch(category, GetMessageBody(message));
		}//IsMatch

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsSpam(string input)
		{
			return IsMatch(SpamCategoryName, input);
		}//IsSpam

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsSpam(IMessage message)
		{
			return IsSpam(GetMessageBody(message));
		}//IsSpam

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsPhish(string input)
		{
			return IsMatch(PhishCategoryName, input);
		}//IsPhish

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool IsPhish(IMessage message)
		{
			return IsPhish(GetMessageBody(message));
		}//IsPhish

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool InSpamTrainingMode
		{
			get
			{
				bool result;

				lock (guard_)
				{
					EnsureTrainingCountsAreLoaded();
					// Either counter below its minimum keeps training mode on: 150 spam and 40
					// non-spam trainings give true, because 40 < 100.
					result = (spamTrainings_ < MinimumSpamTrainings)
						|| (nonSpamTrainings_ < MinimumSpamTrainings);
				}

				return result;
			}
		}//InSpamTrainingMode

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public bool InPhishTrainingMode
		{
			get
			{
				bool result;

				lock (guard_)
				{
					EnsureTrainingCountsAreLoaded();
					result = (phishTrainings_ < MinimumPhishTrainings)
						|| (nonPhishTrainings_ < MinimumPhishTrainings);
				}

				return result;
			}
		}//InPhishTrainingMode

		/// <summary>
		/// Only the non-spam counter matters here, so this can be false during training mode, when
		/// non-spam trainings have reached the minimum but spam trainings have not.
		/// </summary>
		public bool NeedsAutomaticNonSpamTraining
		{
			get
			{
				bool result;

				lock (guard_)
				{
					EnsureTrainingCountsAreLoaded();
					result = (nonSpamTrainings_ < MinimumSpamTrainings);
				}

				return result;
			}
		}

		public bool NeedsAutomaticNonPhishTraining
		{
			get
			{
				bool result;

				lock (guard_)
				{
					EnsureTrainingCountsAreLoaded();
					result = (nonPhishTrainings_ < MinimumPhishTrainings);
				}

				return result;
			}
		}

		/// <see cref="Velnelin.Core.IClassificationManager"/>
		public void FlushWordProbabilities()
		{
			// Does nothing when no teach or match call has built the classifier yet.
			if (classifier_ != null)
			{
				(classifier_.WordsDataSource as ICategorisedWordsDataSource).FlushWordProbabilities();
			}
		}//FlushWordProbabilities

		//-------------------------------------------------------------------
		// Helpers
		private void EnsureTrainingCountsAreLoaded()
		{
			// One flag covers all four counters because LoadTrainingCounters fills them together;
			// every caller holds guard_ while calling this.
			if (!spamTrainingsLoaded_)
			{
				LoadTrainingCounters();
				spamTrainingsLoaded_ = true;
			}
		}//EnsureTrainingCountsAreLoaded

		private void LoadTrainingCounters()
		{
			// The out parameters overwrite all four fields, so this must run before any increment,
			// or the increment would be lost.
			ClassificationProvider.LoadTrainingCounters
				(out spamTrainings_, out nonSpamTrainings_, out phishTrainings_, out nonPhishTrainings_);
		}//LoadTrainingCounters

		private void FlushTrainingCounters()
		{
			ClassificationProvider.UpdateTrainingCounters(spamTrainings_, nonSpamTrainings_, phishTrainings_, nonPhishTrainings_);
		}//FlushTrainingCounters

		public SenderListAllowance GetSenderAllowance(IMessage message)
		{
			Message msgImpl = message as Message;

			string from = null;
			string sender = null;
			if (msgImpl.HasFrom)
			{
				from = msgImpl.From.EmailAddress.Trim();
			}
			
			if (msgImpl.HasSender)
			{
				sender = msgImpl.Sender.EmailAddress.Trim();
			}

			// No FROM header for whatever reason we let it through.
			if ((from != null && from != string.Empty)
				|| (sender != null && sender != string.Empty))
			{
				lock (listsGuard_)
				{
					ISenderList safeList = InternalSafeList;
					ISenderList blockedList = InternalBlockedList;

					// The safe list is checked for both addresses before the blocked list, so an
					// address on both lists, or a From on the blocked list with a Sender on the
					// safe list, yields Allowed.
					if (from != null && from != string.Empty && safeList.IsMatch(from))
					{
						return SenderListAllowance.Allowed;
					}
					if (sender != null && sender != string.Empty && safeList.IsMatch(sender))
					{
						return SenderListAllowance.Allowed;
					}
					if (from != null && from != string.Empty && blockedList.IsMatch(from))
					{
						return SenderListAllowance.NotAllowed;
					}
					if (sender != null && sender != string.Empty && blockedList.IsMatch(sender))
					{
						return SenderListAllowance.NotAllowed;
					}
				}
			}

			// This is reached when both addresses are empty or missing, or when neither address
			// matches either list.
			return SenderListAllowance.Undefined;
		}//GetSenderAllowance

		//-------------------------------------------------------------------
		// Senders lists implementation

		public ISenderList SafeList
		{
			get
			{
				ISenderList result;
				lock (listsGuard_)
				{
					// Callers get a copy, so changes to the returned list do not reach the stored
					// one until it is assigned back through the setter.
					result = InternalSafeList.Copy();
				}
				return result;
			}
			set
			{
				Utility.EnsureNotNull(value, "safeList");

				lock (listsGuard_)
				{
					// LoadSendersLists replaces both fields, so it must run before the new safe
					// list is assigned, or it would overwrite that list.
					if (blockedList_ == null) { LoadSendersLists(); }
					InternalSafeList = value.Copy();

					// Persist the values right away, so we don't lose the data
					// when the process dies.
					SaveSendersLists();
				}
			}
		}//SafeList

		public ISenderList BlockedList
		{
			get
			{
				ISenderList result;
				lock (listsGuard_)
				{
					result = InternalBlockedList.Copy();
				}
				return result;
			}
			set
			{
				Utility.EnsureNotNull(value, "blockedList");

				lock (listsGuard_)
				{
					if (safeList_ == null) { LoadSendersLists(); }
					InternalBlockedList = value.Copy();
					
					// Persist the values right away, so we don't lose the data
					// when the process dies.
					SaveSendersLists();
				}
			}
		}//BlockedList

		private ISenderList InternalSafeList
		{
			get
			{
				// Loading assigns both fields, so the first read of either list loads the other as
				// well; every caller holds listsGuard_.
				if (safeList_ == null)
				{
					LoadSendersLists();
				}
				return safeList_;
			}
			set
			{
				safeList_ = value;
			}
		}//InternalSafeList

		private ISenderList InternalBlockedList
		{
			get
			{
				if (blockedList_ == null)
				{
					LoadSendersLists();
				}
				return blockedList_;
			}
			set
			{
				blockedList_ = value;
			}
		}//InternalBlockedList

		private void LoadSendersLists()
		{
			// An empty or missing option set yields two empty lists; otherwise the SafeList and
			// BlockedList entries are both read, each as a string array in its first value.
			IPropertyCollection options = OptionsProvider.Load("SenderLists");

			if (options != null && options.Count > 0)
			{
				string[] safeList = (string[])options[SafeListPropName].Values[0];
				string[] blockedList = (string[])options[BlockedListPropName].Values[0];
			
				safeList_ = new SenderList(safeList);
				blockedList_ = new SenderList(blockedList);
			}
			else
			{
				safeList_ = new SenderList();
				blockedList_ = new SenderList();
			}
		}//LoadSenderLists

		private void SaveSendersLists()
		{
			PropertyCollection options = new PropertyCollection();
			// The setters load both lists first, so a stored list is never replaced by an empty one.
			options.Add(new Property("SafeList",
				safeList_ != null ? safeList_.ToArray() : new string[0]));

			options.Add(new Property("BlockedList",
				blockedList_ != null ? blockedList_.ToArray() : new string[0]));

			// Both lists are written together under one key, in the same layout that
			// LoadSendersLists reads.
			OptionsProvider.Save("SenderLists", options);
		}//SaveSenderLists

		private IUserDefinedDataProvider OptionsProvider
		{
			get
			{
				if (optionsProvider_ == null)
				{
					IConfigurationManager manager = ConfigurationManager.Instance;
					optionsProvider_ = manager.PluginContext.GetPlugin<IUserDefinedDataProvider>();
				}
				return optionsProvider_;
			}
		}//OptionsProvider

		//-------------------------------------------------------------------
		// Other exposed features that don't really belong here
		public void ClearKnowledgeBase()
		{
			IConfigurationManager manager = ConfigurationManager.Instance;
			IClassificationDataProvider provider = manager.PluginContext.GetPlugin<IClassificationDataProvider>();
			// Calls the provider's ClearKnowledgeBase directly; the counters and classifier held
			// in memory here are left unchanged.
			provider.ClearKnowledgeBase();
		}//ClearKnowledgeBase

		private static string GetMessageBody(IMessage message)
		{
			Utility.EnsureNotNull(message, "message");

			string body = string.Empty;

			IMessageContent mc = null;
			// text/plain is preferred, text/html is used only when there is no plain part, and a
			// message with neither yields an empty string.
			if ((mc = message.Contents.GetContentByType("text/plain")) != null)
			{
				body = mc.Data;
			}
			else if ((mc = message.Contents.GetContentByType("text/html")) != null)
			{
				body = mc.Data;
			}
			// Content found with null Data also becomes empty, so the classifier never receives
			// null from this method.
			if (body == null)
			{
				body = string.Empty;
			}

			return body;
		}//GetMessageBody

		//-------------------------------------------------------------------
		private IUserDefinedDataProvider optionsProvider_;
		private IClassificationDataProvider classificationProvider_;
		private BayesianClassifier classifier_;

		private ISenderList safeList_;
		private ISenderList blockedList_;

		// Training counters
		private bool spamTrainingsLoaded_;
		/// <summary>
		/// These counters are persisted by the classification provider and are touched only under
		/// guard_, after EnsureTrainingCountsAreLoaded.
		/// </summary>
		private int spamTrainings_;
		private int nonSpamTrainings_;
		private int phishTrainings_;
		private int nonPhishTrainings_;

		/// <summary>
		/// guard_ protects the counters and the creation of the classifier; listsGuard_ protects
		/// the sender lists on its own, so list checks do not wait on training.
		/// </summary>
		private object guard_ = new object();
		private object listsGuard_ = new object();

		//-------------------------------------------------------------------
		// Singleton code
		/// <summary>
		/// Thread-safe singleton.
		/// </summary>
		public static IClassificationManager Instance
		{
			get
			{
				return ThreadSafeSingletonImpl<ClassificationManager>.Instance;
			}
		}//Instance

		private const string SafeListPropName = "SafeList";
		private const string BlockedListPropName = "BlockedList";

		private IClassificationDataProvider ClassificationProvider {
			get {
				if (classificationProvider_ == null)
				{	// classificationProvider_ is not thread-safe but it's idempotent.
					classificationProvider_ =
						ConfigurationManager.Instance.PluginContext.GetPlugin<IClassificationDataProvider>();
				}
				return classificationProvider_;
			}
		}//ClassificationProvider

		// Real classifier.
		private BayesianClassifier Classifier
		{
			get {
				// Double-checked creation: the inner test under guard_ keeps two threads from both
				// building a classifier.
				if (classifier_ == null)
				{
					lock (guard_)
					{
						if (classifier_ == null)
						{
							IConfigurationManager cfgManager = ConfigurationManager.Instance;
							object pluginContext = cfgManager.PluginContext;

							// Stop words are read from an embedded resource by
							// CustomizableStopWordProvider.
							Stream sr = Utility.GetEmbeddedStream("DefaultStopWords.txt");

							classifier_ = new BayesianClassifier(new DatabaseWordsDataSource(ClassificationProvider),
								new DefaultTokenizer(DefaultTokenizer.BREAK_ON_WORD_BREAKS),
								new CustomizableStopWordProvider(sr));
							// The cutoff is read from the junk settings only when the classifier
							// is built, and this one cutoff applies to every category, phish
							// included.
							classifier_.SetMatchCutoff(cfgManager.JunkSettings.SpamCutOff);
						}
					}
				}
				return classifier_;
			}
		}//Classifier
	}//class ClassificationManager
}//namespace Velnelin.Core
