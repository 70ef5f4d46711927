namespace Velnelin.Core
{
	/// <summary>
	/// A collection of static helper methods and properties for confirmation settings.
	/// </summary>
	public class ConfirmationSettings
	{
		#region Public Confirmation Setting Properties

		/// <summary>
		/// Gets or sets the toggle junk confirmation setting.
		/// </summary>
		/// <value>The toggle junk confirmation.</value>
		public static ConfirmationSetting ToggleJunk
		{
			get
			{
				// Null means not loaded yet; after the first read, the store is not consulted
				// again for the rest of the process.
				if (toggleJunk_ == null)
				{
					// A null result falls back to the default below.
					ConfirmationSetting setting = Utility.LoadConfo(ToggleJunkKey);
					if (setting == null)
					{
						// The default is AlwaysAsk with false as the second argument; it is only
						// cached, not saved, so the key stays unwritten until a setter runs.
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					toggleJunk_ = setting;
				}
				return toggleJunk_;
			}
			set
			{
				// Null is replaced by the default, so the getter never returns null after a set.
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Saved before it is cached; if SaveConfo throws, the field keeps its previous
				// value.
				Utility.SaveConfo(ToggleJunkKey, value);
				toggleJunk_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete messages confirmation setting.
		/// </summary>
		/// <value>The delete messages confirmation.</value>
		public static ConfirmationSetting DeleteMessages
		{
			get
			{
				// Same lazy load as ToggleJunk, using DeleteMessagesKey.
				if (deleteMessages_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteMessagesKey);
					if (setting == null)
					{
						// A missing stored setting means AlwaysAsk.
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteMessages_ = setting;
				}
				return deleteMessages_;
			}
			set
			{
				if (value == null)
				{
					// A null assignment stores the AlwaysAsk default instead.
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Writes to the store first and then updates the cache, so the two match.
				Utility.SaveConfo(DeleteMessagesKey, value);
				deleteMessages_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete topic confirmation setting.
		/// </summary>
		/// <value>The delete topic confirmation.</value>
		public static ConfirmationSetting DeleteTopic
		{
			get
			{
				// Loaded once from DeleteTopicKey and cached.
				if (deleteTopic_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteTopicKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteTopic_ = setting;
				}
				return deleteTopic_;
			}
			set
			{
				// Null is normalized to the default before saving.
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				Utility.SaveConfo(DeleteTopicKey, value);
				deleteTopic_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete channel confirmation setting.
		/// </summary>
		/// <value>The delete channel confirmation.</value>
		public static ConfirmationSetting DeleteChannel
		{
			get
			{
				// Loaded on first read from DeleteChannelKey.
				if (deleteChannel_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteChannelKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteChannel_ = setting;
				}
				return deleteChannel_;
			}
			set
			{
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Saved under DeleteChannelKey before the cache is replaced.
				Utility.SaveConfo(DeleteChannelKey, value);
				deleteChannel_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete events confirmation setting.
		/// </summary>
		/// <value>The delete events confirmation.</value>
		public static ConfirmationSetting DeleteEvents
		{
			get
			{
				// Cached after the first read of DeleteEventsKey.
				if (deleteEvents_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteEventsKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteEvents_ = setting;
				}
				return deleteEvents_;
			}
			set
			{
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Store first, then cache, as with the other settings.
				Utility.SaveConfo(DeleteEventsKey, value);
				deleteEvents_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the unsubscribe rss feed confirmation setting.
		/// </summary>
		/// <value>The unsubscribe rss feed confirmation.</value>
		public static ConfirmationSetting UnsubscribeRssFeed
		{
			get
			{
				// Loaded once from UnsubscribeRssFeedKey.
				if (unsubscribeRssFeed_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(UnsubscribeRssFeedKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					unsubscribeRssFeed_ = setting;
				}
				return unsubscribeRssFeed_;
			}
			set
			{
				if (value == null)
				{
					// A null value becomes AlwaysAsk with false.
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				Utility.SaveConfo(UnsubscribeRssFeedKey, value);
				unsubscribeRssFeed_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete contacts confirmation setting.
		/// </summary>
		/// <value>The delete contacts confirmation.</value>
		public static ConfirmationSetting DeleteContacts
		{
			get
			{
				// Loaded once from DeleteContactsKey; falls back to the default.
				if (deleteContacts_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteContactsKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteContacts_ = setting;
				}
				return deleteContacts_;
			}
			set
			{
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Saved under DeleteContactsKey and then cached.
				Utility.SaveConfo(DeleteContactsKey, value);
				deleteContacts_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delete associated contacts confirmation setting.
		/// </summary>
		/// <value>The delete associated contacts confirmation.</value>
		public static ConfirmationSetting DeleteAssociatedContacts
		{
			get
			{
				// Kept separate from DeleteContacts, with its own key and cache field.
				if (deleteAssociatedContacts_ == null)
				{
					ConfirmationSetting setting = Utility.LoadConfo(DeleteAssociatedContactsKey);
					if (setting == null)
					{
						setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
					}
					deleteAssociatedContacts_ = setting;
				}
				return deleteAssociatedContacts_;
			}
			set
			{
				if (value == null)
				{
					value = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
				}
				// Saved under DeleteAssociatedContactsKey and then cached.
				Utility.SaveConfo(DeleteAssociatedContactsKey, value);
				deleteAssociatedContacts_ = value;
			}
		}

		#endregion

		#region Keys as Strings

		/// <summary>
		/// The key that holds the toggle junk confirmation setting.
		/// </summary>
		private const string ToggleJunkKey = "Confirmations/ToggleJunk";

		/// <summary>
		/// The key that holds the delete messages confirmation setting.
		/// </summary>
		private const string DeleteMessagesKey = "Confirmations/DeleteMessages";

		/// <summary>
		/// The key that holds the delete topic confirmation setting.
		/// </summary>
		private const string DeleteTopicKey = "Confirmations/DeleteTopic";

		/// <summary>
		/// The key that holds the delete channel confirmation setting.
		/// </summary>
		private const string DeleteChannelKey = "Confirmations/DeleteChannel";

		/// <summary>
		/// The key that holds the delete events confirmation setting.
		/// </summary>
		private const string DeleteEventsKey = "Confirmations/DeleteEvents";

		/// <summary>
		/// The key that holds the unsubscribe rss feed confirmation setting.
		/// </summary>
		private const string UnsubscribeRssFeedKey = "Confirmations/UnsubscribeRssFeed";

		/// <summary>
		/// The key that holds the delete contacts confirmation setting.
		/// </summary>
		private const string DeleteContactsKey = "Confirmations/DeleteContacts";

		/// <summary>
		/// The key that holds the delete associated contacts confirmation setting.
		/// </summary>
		private const string DeleteAssociatedContactsKey = "Confirmations/DeleteAssociatedContacts";

		#endregion

		#region Data

		/// <summary>
		/// These process-wide caches are each null until their property is first read or set;
		/// nothing resets them afterwards.
		/// </summary>
		private static ConfirmationSetting toggleJunk_;

		private static ConfirmationSetting deleteMessages_;

		private static ConfirmationSetting deleteTopic_;

		private static ConfirmationSetting deleteChannel_;

		private static ConfirmationSetting deleteEvents_;

		private static ConfirmationSetting unsubscribeRssFeed_;

		private static ConfirmationSetting deleteContacts_;

		private static ConfirmationSetting deleteAssociatedContacts_;

		#endregion
	}
}
