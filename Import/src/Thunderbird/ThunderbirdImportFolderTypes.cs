/*
 * Defines folder kinds and the callback shapes used when iterating imported messages or contacts,
 * each callback also getting its source and a caller-supplied cookie.
 */
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Import.Thunderbird
{
	public enum FolderType
	{
		Inbox,
		Outbox,
		Sent,
		Deleted,
		Calendar,
		Contacts,
		Journal,
		Notes,
		Tasks,
		Special,
		Mail,
		Stuff
	}

	public delegate bool IterateMessagesDelegate(IMessage message, Folder sourceFolder, object cookie);
	public delegate bool IterateContactsDelegate(IContact contact, AddressBook source, object cookie);
}
