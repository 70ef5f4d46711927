/*
 * Saves a user's Bayesian word counts for a category, builds and caches the connection string to a
 * per-user SQL Server Compact file, and clears New/Dirty state across data items by walking their
 * nested properties, contact fields and topic structures. Loaded users get their id set and flags
 * cleared through InitializeDataItem, so they look unchanged until edited. It also loads users
 * through the UsersLogin and UsersLoad procedures, reduces a list of protocol-specific message ids
 * to those not yet stored for an account, and fetches the message data provider from the plugin
 * context on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security;
using System.Transactions;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Text;
using log4net;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	using Classifier.Bayesian;
	using Velnelin.Core;
	using Velnelin.Core.Contacts;
	using Velnelin.Core.Search;

	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider {
		/// <summary>
		/// Builds one insert and one update command and re-binds their parameters for each word.
		/// New entries get a fresh Guid, which is written back to prob.Id, and are inserted. Dirty
		/// existing entries are updated by Id, and clean ones are skipped. Flags are cleared right
		/// after each execute, so if a later row throws, earlier rows stay marked saved. Every word
		/// counts toward the yield, clean ones included, so shell.Yield runs after the 100th, 200th
		/// and later words visited.
		/// </summary>
		private void SaveCategoryWordProbabilitiesImpl(IUser owner, string category, IDictionary<string, WordProbability> wordProbabilities, IPersistenceTransaction transaction) {
			IShellShim shell = Context.Shell;
			string insertSql =
			@"
            INSERT INTO WordProbabilities
            (
                ProbabilityId,
                UserId,
                Category,
                Word,
                MatchCount,
                NonMatchCount
            )
            VALUES
            (
                @probId,
                @userId,
                @category,
                @word,
                @matchCount,
                @nonMatchCount
            )";

			string updateSql =
			@"
            UPDATE WordProbabilities SET
                MatchCount = @matchCount,
                NonMatchCount = @nonMatchCount
            WHERE
                ProbabilityId = @probId
            ";
			Guid userId = owner.DataId;
			IDataParameter probIdParam = null;
			IDataParameter categoryParam = null;
			IDataParameter wordParam = null;
			IDataParameter matchCountParam = null;
			IDataParameter nonMatchCountParam = null;
			using (IDbCommand insertCommand = BuildDynamicSql(transaction, insertSql)) {
				// These are placeholder values that each loop pass overwrites before executing.
				// userId and category stay fixed for every row.
				probIdParam = AddParam(insertCommand, "probId", Guid.Empty);
				AddParam(insertCommand, "userId", userId);
				categoryParam = AddParam(insertCommand, "category", category);
				wordParam = AddParam(insertCommand, "word", "");
				matchCountParam = AddParam(insertCommand, "matchCount", 0);
				nonMatchCountParam = AddParam(insertCommand, "nonMatchCount", 0);
				IDataParameter updateProbIdParam = null;
				IDataParameter updateMatchCountParam = null;
				IDataParameter updateNonMatchCountParam = null;
				using (IDbCommand updateCommand = BuildDynamicSql(transaction, updateSql)) {
					updateProbIdParam = AddParam(updateCommand, "probId", Guid.Empty);
					updateMatchCountParam = AddParam(updateCommand, "matchCount", 0);
					updateNonMatchCountParam = AddParam(updateCommand, "nonMatchCount", 0);

					int yieldCount = 0;

					foreach (WordProbability prob in wordProbabilities.Values) {
						if (prob.New) {
							Guid newId = Guid.NewGuid();
							prob.Id = newId;
							probIdParam.Value = newId;
							wordParam.Value = prob.Word;
							matchCountParam.Value = prob.MatchingCount;
							nonMatchCountParam.Value = prob.NonMatchingCount;
							insertCommand.ExecuteNonQuery();
							prob.New = prob.Dirty = false;
						}
						else if (prob.Dirty) {
							updateProbIdParam.Value = prob.Id;
							updateMatchCountParam.Value = prob.MatchingCount;
							updateNonMatchCountParam.Value = prob.NonMatchingCount;
							updateCommand.ExecuteNonQuery();
							prob.Dirty = false;
						}
						if (++yieldCount % 100 == 0) {
							shell.Yield();
						}
					}
				}
			}
		}

		/// <summary>
		/// Computed on the first access and cached in connectionString_. It creates the Jalrilix
		/// and Velnelin folders under LocalApplicationData when they are missing.
		/// </summary>
		string ConnectionString {
			get {
				if (connectionString_ == null) {
					string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					string jalrilix = Path.Combine(localAppData, "Jalrilix");

					if (!Directory.Exists(jalrilix)) {
						Directory.CreateDirectory(jalrilix);
					}
					string velnelinFolder = Path.Combine(jalrilix, "Velnelin");
					if (!Directory.Exists(velnelinFolder)) {
						Directory.CreateDirectory(velnelinFolder);
					}
					string velnelinDBFullPath = Path.Combine(velnelinFolder, "Velnelin.sdb");
					// The database is seeded by copying Velnelin.sdb from the executing assembly's
					// folder on first use; File.Copy throws if that file is absent there.
					if (!File.Exists(velnelinDBFullPath)) {
						string currentLocation = System.IO.Path.GetDirectoryName(Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().Location));
						string source = System.IO.Path.Combine(currentLocation, "Velnelin.sdb");
						File.Copy(source, velnelinDBFullPath);
					}
					// In SQL Server Compact, Max Database Size is in megabytes and Max Buffer Size
					// in kilobytes. Exclusive file mode keeps other processes from opening the
					// file while it is connected.
					string connectString = string.Format("Max Database Size=4091;File Mode=Exclusive;Persist Security Info=False;Max Buffer Size=1024;Data Source={0}", velnelinDBFullPath);
					connectionString_ = connectString;
				}
				return connectionString_;
			}
		}
		/// <summary>
		/// Wraps the exception and returns it rather than throwing it, so the caller decides where
		/// to throw.
		/// </summary>
		Exception CreatePersistenceException(Exception e) {
			return new PersistenceException(e);
		}

		/// <summary>
		/// The mask ~New &amp; ~Dirty clears just those two bits; for example, New|Dirty|X becomes
		/// X. The method then recurses into each property.
		/// </summary>
		private void ClearItemFlags(IPropertyContainer cont) {
			cont.Flags &= ~DataItemFlags.New & ~DataItemFlags.Dirty;
			foreach (IProperty prop in cont.Properties.Values) {
				ClearItemFlags(prop);
			}
		}

		/// <summary>
		/// Clears this property's bits, then descends into its contact fields and into its nested
		/// properties when it is itself a container. After that, at most one typed collection is
		/// walked: phones, email, web, IM or physical addresses, checked in that order. Each
		/// element is cast to IPropertyContainer, so an element that doesn't implement it throws
		/// InvalidCastException.
		/// </summary>
		private void ClearItemFlags(IProperty prop) {
			prop.Flags &= ~DataItemFlags.New & ~DataItemFlags.Dirty;
			if (prop is IContactFieldContainer) {
				foreach (IContactField cf in ((IContactFieldContainer)prop).Fields) {
					ClearItemFlags(cf);
				}
			}
			if (prop is IPropertyContainer) {
				ClearItemFlags((IPropertyContainer)prop);
			}

			ContactPhonesProperty phones = prop as ContactPhonesProperty;
			if (phones != null) {
				foreach (IPhone p in phones.Phones) {
					ClearItemFlags((IPropertyContainer)p);
				}
			}
			else {
				ContactEmailAddressesProperty addresses = prop as ContactEmailAddressesProperty;
				if (addresses != null) {
					foreach (IEmailAddress a in addresses.Addresses) {
						ClearItemFlags((IPropertyContainer)a);
					}
				}
				else {
					ContactWebAddressesProperty webAddresses = prop as ContactWebAddressesProperty;
					if (webAddresses != null) {
						foreach (IWebAddress w in webAddresses.Addresses) {
							ClearItemFlags((IPropertyContainer)w);
						}
					}
					else {
						ContactImAddressesProperty imAddresses = prop as ContactImAddressesProperty;
						if (imAddresses != null) {
							foreach (IImAddress ima in imAddresses.Addresses) {
								ClearItemFlags((IPropertyContainer)ima);
							}
						}
						else {
							ContactAddressesProperty physAddresses = prop as ContactAddressesProperty;
							if (physAddresses != null) {
								foreach (IAddress pa in physAddresses.Addresses) {
									ClearItemFlags((IPropertyContainer)pa);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Besides the shared bits, this also resets the contact-specific DirtyFlags before walking
		/// the contact's properties.
		/// </summary>
		private void ClearItemFlags(IContact contact) {
			contact.Flags &= ~DataItemFlags.New & ~DataItemFlags.Dirty;
			contact.DirtyFlags = ContactDirtyFlags.None;

			foreach (IProperty prop in contact.Properties.Values) {
				ClearItemFlags(prop);
			}
		}

		/// <summary>
		/// Dispatches on the runtime type, and the first matching branch wins, so an item that
		/// implements several of these interfaces gets only one branch. Folders recurse into their
		/// items, categories into their topics, rich topics into their events and descriptors,
		/// descriptors into their item descriptors, and events into their event items.
		/// </summary>
		private void ClearItemFlags(IDataItem item) {
			item.Flags &= ~DataItemFlags.New & ~DataItemFlags.Dirty;
			if (item is IMessage) {
				IMessage msg = (IMessage)item;
				msg.DirtyFlags = MessageDirtyFlags.None;
			}
			else if (item is ISearch) {
				ISearch srch = (ISearch)item;
				srch.DirtyFlags = SearchDirtyFlags.None;
			}
			else if (item is IContact) {
				ClearItemFlags((IContact)item);
			}
			else if (item is IFolder) {
				IFolder fld = (IFolder)item;
				foreach (IDataItem subItem in fld.Items) {
					ClearItemFlags(subItem);
				}
			}
			else if (item is ICategory) {
				ICategory cat = (ICategory)item;
				cat.DirtyFlags = CategoryDirtyFlags.None;
				foreach (ITopic grp in cat.Topics) {
					ClearItemFlags(grp);
				}
			}
			else if (item is ITopic) {
				ITopic grp = (ITopic)item;
				// The rich-topic flags and children are handled first; the base topic DirtyFlags
				// are reset for every topic.
				if (grp is IRichTopic) {
					IRichTopic richGrp = (IRichTopic)grp;
					richGrp.RichDirtyFlags = RichTopicDirtyFlags.None;
					foreach (ITopicEvent ev in richGrp.Events) {
						ClearItemFlags(ev);
					}
					foreach (ITopicEventDescriptor desc in richGrp.EventDescriptors) {
						ClearItemFlags(desc);
					}
				}
				grp.DirtyFlags = TopicDirtyFlags.None;
			}
			else if (item is ITopicEventDescriptor) {
				ITopicEventDescriptor desc = (ITopicEventDescriptor)item;
				foreach (ITopicEventItemDescriptor itemDesc in desc.ItemDescriptors) {
					ClearItemFlags(itemDesc);
				}
				desc.DirtyFlags = TopicEventDescriptorDirtyFlags.None;
			}
			else if (item is ITopicEventItemDescriptor) {
			}
			else if (item is ITopicEvent) {
				ITopicEvent ev = (ITopicEvent)item;
				ev.DirtyFlags = TopicEventDirtyFlags.None;
				foreach (ITopicEventItem it in ev.Items) {
					ClearItemFlags(it);
				}
			}
			else if (item is ITopicEventItem) {
				ITopicEventItem it = (ITopicEventItem)item;
				it.DirtyFlags = TopicEventItemDirtyFlags.None;
			}

		}

		/// <summary>
		/// Casts to IDataItem, which throws InvalidCastException for other objects. It sets the id
		/// before clearing flags, so a just-loaded item reads as unmodified.
		/// </summary>
		private void InitializeDataItem(object item, Guid dataId) {
			IDataItem dataItem = (IDataItem)item;
			dataItem.DataId = dataId;
			ClearItemFlags(dataItem);
		}

		private void OnDataItemSaved(IDataItem item) {
			ClearItemFlags(item);
		}

		/// <summary>
		/// Rejects null, then gives the item a new Guid and overwrites Flags before the nested
		/// dirty state is cleared.
		/// </summary>
		private void InvalidateDataItem(IDataItem item) {
			Utility.EnsureNotNull(item, "item");
			item.DataId = Guid.NewGuid();
			item.Flags = DataItemFlags.New;

			ClearItemFlags(item);
		}

		/// <summary>
		/// Reads at most one row, and no matching row returns null. Column 0 is the user id and
		/// column 1 the account name. HashedPassword is set from the hash passed in, not read from
		/// the row.
		/// </summary>
		private IUser LoadUserImpl(string loginName, string hashedPassword, IPersistenceTransaction transaction) {
			using (IDbCommand cmd = BuildProcedure(transaction, "UsersLogin")) {
				AddParam(cmd, "argLogin", loginName);
				AddParam(cmd, "argPasswordHash", hashedPassword);
				using (IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow)) {
					if (!reader.Read()) {
						return null;
					}
					Guid userId = reader.GetGuid(0);
					string accountName = reader.GetString(1);
					User user = new User(loginName, "dummy", accountName);
					user.HashedPassword = hashedPassword;
					InitializeDataItem(user, userId);
					return user;
				}
			}
		}

		/// <summary>
		/// Columns 0 to 3 are id, login, hash and account name. An empty result gives an empty
		/// collection.
		/// </summary>
		private IUserCollection LoadUsersImpl(IPersistenceTransaction transaction) {
			using (IDbCommand cmd = BuildProcedure(transaction, "UsersLoad")) {
				using (IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
					IUserCollection users = new UserCollection();
					while (reader.Read()) {
						Guid userId = reader.GetGuid(0);
						string loginName = reader.GetString(1);
						string hashedPassword = reader.GetString(2);
						string accountName = reader.GetString(3);
						User user = new User(loginName, "dummy", accountName);
						user.HashedPassword = hashedPassword;
						InitializeDataItem(user, userId);
						users.Add(user);
					}

					return users;
				}
			}
		}


		/// <summary>
		/// Returns the input ids that have no stored message for the account. Duplicate input ids
		/// collapse into one key, compared ordinally and case-sensitively by the default string
		/// comparer. The result follows dictionary enumeration order. For example, input {a,b,c}
		/// with stored {b,x} yields {a,c}. A null input throws when Count is read.
		/// </summary>
		private IStringCollection GetNonExistingMessagesImpl(string accountId, IStringCollection protocolSpecificMessageIds, IPersistenceTransaction transaction) {

			Dictionary<string, string> idSet = new Dictionary<string, string>(protocolSpecificMessageIds.Count);

			foreach (string protocolSpecificMessageId in protocolSpecificMessageIds) {
				idSet[protocolSpecificMessageId] = protocolSpecificMessageId;
			}


			string sql = @"
            SELECT
                m.ProtocolSpecificId
            FROM
                Messages AS m
            WHERE
                m.AccountId = @accountId
            ";
			using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString())) {
				AddParam(cmd, "accountId", accountId);

				using (IDataReader reader = cmd.ExecuteReader()) {

					while (reader.Read()) {
						string protocolSpecificMessageId = reader.GetString(0);
						// Remove returns false without throwing for ids that are absent, so stored
						// ids not in the input are ignored.
						idSet.Remove(protocolSpecificMessageId);
					}
				}
			}

			StringCollection col = new StringCollection();
			col.AddRange(idSet.Keys);

			return col;
		}

		/// <summary>
		/// The provider is looked up once and cached. If GetPlugin returns null, the lookup repeats
		/// on each access.
		/// </summary>
		private IMessageDataProvider MessageProvider {
			get {
				if (messageProvider_ == null) {
					messageProvider_ = Context.GetPlugin<IMessageDataProvider>();
				}
				return messageProvider_;
			}
		}

	}
}
