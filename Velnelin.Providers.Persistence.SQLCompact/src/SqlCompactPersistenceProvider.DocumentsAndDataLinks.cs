/*
 * Loads, saves, deletes and refreshes documents and data links through commands that
 * BuildProcedure builds from a name, and refreshes folders and contacts from their stored rows.
 * Each call runs on the transaction it is handed, except the group-key lookup, which opens a
 * read-only one. The Read helpers take columns by position and call InitializeDataItem last, with
 * the id from column 0. Refreshes read one row, throw InvalidOperationException when it is
 * missing, and clear the Partial flag once the item is filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		#region Documents

		private void SaveDocumentImpl(IUser owner, IDocument document, IPersistenceTransaction transaction)
		{
			// A new document gets its row; any other is written over its row.
			bool isNew = (document.Flags & DataItemFlags.New) != 0;
			using (IDbCommand cmd = BuildProcedure(transaction, isNew ? "DocumentInsert" : "DocumentUpdate"))
			{
				AddParam(cmd, "argId", document.DataId);
				// Only an insert is sent the owner; an update is sent the id and the values alone.
				if (isNew)
				{
					AddParam(cmd, "argUserId", owner.DataId);
				}
				AddParam(cmd, "argName", document.Name);
				AddParam(cmd, "argMimeType", document.MimeType);
				AddParam(cmd, "argDateCreated", document.DateCreated);
				cmd.ExecuteNonQuery();
			}
			// Reached only if the command did not throw, so a failed write never gets to
			// OnDataItemSaved.
			OnDataItemSaved(document);
		}

		private IDocumentCollection LoadDocumentCollectionImpl(IUser owner, IDataFilter filter, IDocumentCollection collectionToUpdate, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DocumentsLoad"))
			{
				// The filter is not passed to the command. Every document row of the owner is
				// appended to collectionToUpdate, and the collection is not cleared first.
				AddParam(cmd, "argUserId", owner.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						Document document = new Document();
						ReadDocument(reader, document);
						collectionToUpdate.Add(document);
					}
				}
			}
			return collectionToUpdate;
		}

		private void DeleteDocumentImpl(IUser owner, IDocument document, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DocumentDelete"))
			{
				AddParam(cmd, "argId", document.DataId);
				cmd.ExecuteNonQuery();
			}
		}

		private void RefreshDocumentImpl(Document document, IDataFilter filter, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DocumentLoad"))
			{
				AddParam(cmd, "argId", document.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
					{
						throw new InvalidOperationException();
					}
					ReadDocument(reader, document);
				}
			}
			// Partial is cleared only after the row has been read, so a missing row leaves the
			// flag set.
			document.Flags &= ~DataItemFlags.Partial;
		}

		/// <summary>
		/// Reads a row of DocumentId, Name, MimeType, DateCreated into the document.
		/// </summary>
		private void ReadDocument(IDataReader reader, Document document)
		{
			// Name, MimeType and DateCreated are set before InitializeDataItem gets the id.
			// GetString throws on a database null, so these columns must hold values.
			document.Name = reader.GetString(1);
			document.MimeType = reader.GetString(2);
			document.DateCreated = reader.GetDateTime(3);
			InitializeDataItem(document, reader.GetGuid(0));
		}

		#endregion

		#region Data links

		private void SaveDataLinkImpl(IUser owner, IDataLink link, IPersistenceTransaction transaction)
		{
			bool isNew = (link.Flags & DataItemFlags.New) != 0;
			using (IDbCommand cmd = BuildProcedure(transaction, isNew ? "DataLinkInsert" : "DataLinkUpdate"))
			{
				AddParam(cmd, "argId", link.DataId);
				if (isNew)
				{
					AddParam(cmd, "argUserId", owner.DataId);
				}
				AddParam(cmd, "argName", link.Name);
				// A link without a Uri is sent as null; OriginalString keeps the text exactly as
				// the Uri was built from it.
				AddParam(cmd, "argUri", link.Uri == null ? null : link.Uri.OriginalString);
				AddParam(cmd, "argDateCreated", link.DateCreated);
				cmd.ExecuteNonQuery();
			}
			OnDataItemSaved(link);
		}

		private IDataLinkCollection LoadDataLinkCollectionImpl(IUser owner, IDataFilter filter, IDataLinkCollection collectionToUpdate, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DataLinksLoad"))
			{
				AddParam(cmd, "argUserId", owner.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						DataLink link = new DataLink();
						ReadDataLink(reader, link);
						collectionToUpdate.Add(link);
					}
				}
			}
			return collectionToUpdate;
		}

		private void DeleteDataLinkImpl(IUser owner, IDataLink link, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DataLinkDelete"))
			{
				AddParam(cmd, "argId", link.DataId);
				cmd.ExecuteNonQuery();
			}
		}

		private void RefreshDataLinkImpl(DataLink link, IDataFilter filter, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "DataLinkLoad"))
			{
				AddParam(cmd, "argId", link.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
					{
						throw new InvalidOperationException();
					}
					ReadDataLink(reader, link);
				}
			}
			link.Flags &= ~DataItemFlags.Partial;
		}

		/// <summary>
		/// Reads a row of DataLinkId, Name, Uri, DateCreated into the link; an empty Uri is none.
		/// </summary>
		private void ReadDataLink(IDataReader reader, DataLink link)
		{
			string uri = reader.GetString(2);
			link.Name = reader.GetString(1);
			link.Uri = uri.Length == 0 ? null : new Uri(uri, UriKind.RelativeOrAbsolute);
			link.DateCreated = reader.GetDateTime(3);
			InitializeDataItem(link, reader.GetGuid(0));
		}

		#endregion

		#region Refresh of folders and contacts

		private void RefreshFolderImpl(Folder folder, IDataFilter filter, IPersistenceTransaction transaction)
		{
			using (IDbCommand cmd = BuildProcedure(transaction, "FolderLoad"))
			{
				AddParam(cmd, "argFolderId", folder.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
					{
						throw new InvalidOperationException();
					}
					// Columns 1 to 3 hold the name, the creation date and an integer that is cast
					// straight to FolderKind.
					folder.Name = reader.GetString(1);
					folder.DateCreated = reader.GetDateTime(2);
					folder.Kind = (FolderKind)reader.GetInt32(3);
				}
			}
			ClearItemFlags(folder);
			folder.Flags &= ~DataItemFlags.Partial;
		}

		private void RefreshContactImpl(Contact contact, IDataFilter filter, IPersistenceTransaction transaction)
		{
			// The contact is loaded again with the other contacts of its owner, and the parts
			// read from the database take the place of the ones it holds.
			Guid ownerId;
			// The owner's id is looked up from the contact's id, because LoadContactCollectionImpl
			// loads by owner.
			using (IDbCommand cmd = BuildProcedure(transaction, "ContactLoadOwner"))
			{
				AddParam(cmd, "argContactId", contact.DataId);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
					{
						throw new InvalidOperationException();
					}
					ownerId = reader.GetGuid(0);
				}
			}
			User owner = new User(String.Empty, String.Empty, String.Empty);
			InitializeDataItem(owner, ownerId);
			// Every contact of the owner is loaded, with null as the collection to update, and
			// only the one whose DataId matches is used.
			foreach (IContact loaded in Utility.Enumerate(LoadContactCollectionImpl(owner, filter, null, transaction)))
			{
				if (loaded.DataId == contact.DataId)
				{
					// The properties are copied into a list before the loop. Each key is written
					// over the contact's value or added, and keys that the loaded contact lacks
					// stay on it. If no loaded contact matches, nothing is replaced, but the flags
					// are still cleared.
					foreach (KeyValuePair<string, IProperty> property in new List<KeyValuePair<string, IProperty>>(loaded.Properties))
					{
						contact.Properties[property.Key] = property.Value;
					}
				}
			}
			ClearItemFlags(contact);
			contact.Flags &= ~DataItemFlags.Partial;
		}

		#endregion

		/// <summary>
		/// The ids of the owner's topic events that share the group key. Runs in its own
		/// read-only transaction, which joins the one open on this thread.
		/// </summary>
		private List<Guid> LoadEventIdsByGroupKey(IUser owner, string groupKey)
		{
			// The using statements unwind in reverse, so the command is disposed before the
			// read-only transaction. The ids come back in the order the reader returns them.
			List<Guid> ids = new List<Guid>();
			using (IPersistenceTransaction transaction = BeginReadonlyTransaction())
			using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventsLoadIdsByGroupKey"))
			{
				AddParam(cmd, "argUserId", owner.DataId);
				AddParam(cmd, "argGroupKey", groupKey);
				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						ids.Add(reader.GetGuid(0));
					}
				}
			}
			return ids;
		}
	}
}
