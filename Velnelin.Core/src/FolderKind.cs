namespace Velnelin.Core {
	/// <summary>
	/// Defines well-known types of folders.
	/// </summary>
	public enum FolderKind {
		/// <summary>
		/// Represents a folder created by the user.
		/// </summary>
		UserDefined,

		/// <summary>
		/// Represents a root folder.
		/// </summary>
		Root,

		/// <summary>
		/// Represents a personal folder.
		/// </summary>
		PersonalFolders,

		/// <summary>
		/// Represents a deleted items folder.
		/// </summary>
		DeletedItems,

		/// <summary>
		/// Represents a drafts folder.
		/// </summary>
		Drafts,

		/// <summary>
		/// Represents an inbox folder.
		/// </summary>
		Inbox,

		/// <summary>
		/// Represents an outbox folder.
		/// </summary>
		Outbox,

		/// <summary>
		/// Represents a sent items folder.
		/// </summary>
		SentItems,

		/// <summary>
		/// Represents a junk items folder.
		/// </summary>
		Junk,

		/// <summary>
		/// Represents a folder used for storing virtual search folders.
		/// </summary>
		SearchFolders,

		/// <summary>
		/// Represents a virtual search folder.
		/// </summary>
		VirtualSearchFolder,

		/// <summary>
		/// Represents a folder used for rss feeds
		/// </summary>
		RssFeeds,

		/// <summary>
		/// Represents a calendar folder
		/// </summary>
		Calendar,

		/// <summary>
		/// Represents a task folder
		/// </summary>
		Tasks,

		/// <summary>
		/// Represents a note folder
		/// </summary>
		Notes,

		/// <summary>
		/// Represents a contact folder
		/// </summary>
		Contacts,

		/// <summary>
		/// Represents a folder holding topics
		/// </summary>
		Topics,

		/// <summary>
		/// Represents a folder for other saved items
		/// </summary>
		OtherSaved
	}
}
