/*
 * Loads topic classification metadata from the SQL Compact tables into in-memory objects: topics
 * under categories and, under each rich topic, a tree of event descriptors, their item
 * descriptors, and the field descriptors and rules of each item. RefreshTopicMetaData fills one
 * topic through a fixed chain of joined queries keyed on that topic's id. RefreshCategoriesImpl
 * starts a batch chain instead: LoadTopicEventDescriptors, then LoadTopicEventItemDescriptors,
 * then LoadTopicEventItemFieldDescriptors and LoadTopicEventItemRules. Each batch level selects
 * rows whose parent id is in the set just created and leaves out ids the parents already hold, so
 * only missing children are added. Every level keys its parents by Guid in a dictionary so each
 * child row is hung on its parent, and a row whose parent is not in it raises
 * InvalidOperationException.
 */
using System;
using System.Data;
using System.Xml;
using System.Drawing;
using System.Text;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using Velnelin.Core;
using Rule = Velnelin.Core.Rule;
using Velnelin.Core.Topics;

namespace Velnelin.Providers.Persistence.SQLCompact {
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider {
		/// <summary>
		/// Builds the whole descriptor tree for one topic with up to four queries, each filtered by
		/// topic.DataId. Joins back up to TopicEventDescriptors let every query use that single
		/// parameter, so no id lists are built here. Children are attached to their parents through
		/// the eventDescriptors and itemDescriptors dictionaries filled along the way.
		/// </summary>
		private void RefreshTopicMetaData(RichTopic topic, IPersistenceTransaction transaction) {
			// Maps each descriptor id read below to its object, so the item query can find the
			// parent of each item row.
			Dictionary<Guid, TopicEventDescriptor> eventDescriptors = new Dictionary<Guid, TopicEventDescriptor>();
			string sql = @"
        SELECT
            TopicEventDescriptorId,
            Name,
            Description,
            [Type],
            ImageSize,
            ImageData,
            HasMessageDescriptor,
            MsgDescNameSource,
            MsgDescFields,
            MsgDescLines,
            MsgDescImgSizeUnread,
            MsgDescImgDataUnread,
            MsgDescImgSizeRead,
            MsgDescImgDataRead,
            MsgDescImgSizeSent,
            MsgDescImgDataSent,
            MsgDescImgSizeReplied,
            MsgDescImgDataReplied,
            MsgDescImgSizeFwd,
            MsgDescImgDataFwd
        FROM
            TopicEventDescriptors
        WHERE
            TopicId = @topicId";

			// The command runs under the caller's transaction, and the topic id is passed as the
			// @topicId parameter rather than written into the text.
			using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
				AddParam(command, "topicId", topic.DataId);

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						Guid eventDescriptorId = reader.GetGuid(0);
						string name = reader.GetString(1);
						string description = reader.GetString(2);
						TopicEventDescriptorType type = (TopicEventDescriptorType)reader.GetInt32(3);
						// Images are read as column pairs, size first and then data: here 4 is
						// ImageSize and 5 is ImageData.
						Image image = GetImage(reader, 4, 5);

						TopicEventDescriptor descriptor = new TopicEventDescriptor(name, description, type);
						descriptor.Image = image;

						// The MsgDesc columns are read only when this flag is set; otherwise
						// MessageDescriptor is not assigned here.
						bool hasMessageDescriptor = reader.GetBoolean(6);
						if (hasMessageDescriptor) {
							TopicEventMessageDescriptor msgDescriptor = new TopicEventMessageDescriptor();
							// Integer columns are cast straight to the enums, so stored values
							// must match their members. The image pairs 10/11 through 18/19 map in
							// order to unread (Image), read, sent, replied and forwarded.
							msgDescriptor.NameSource = (TopicEventMessageDescriptor.EventNameSource)reader.GetInt32(7);
							msgDescriptor.Fields = (TopicEventMessageDescriptor.EventFields)reader.GetInt32(8);
							msgDescriptor.ExcerptLines = reader.GetInt32(9);
							msgDescriptor.Image = GetImage(reader, 10, 11);
							msgDescriptor.ReadImage = GetImage(reader, 12, 13);
							msgDescriptor.SentImage = GetImage(reader, 14, 15);
							msgDescriptor.RepliedImage = GetImage(reader, 16, 17);
							msgDescriptor.ForwardedImage = GetImage(reader, 18, 19);

							descriptor.MessageDescriptor = msgDescriptor;
						}

						// The dictionary key is descriptor.DataId read after InitializeDataItem
						// has been given the row id; Dictionary.Add throws ArgumentException if
						// two rows give the same key.
						InitializeDataItem(descriptor, eventDescriptorId);
						topic.EventDescriptors.Add(descriptor);
						eventDescriptors.Add(descriptor.DataId, descriptor);
					}
				}
			}

			// Item descriptors are queried only when at least one event descriptor was found, and
			// fields and rules only when at least one item was found.
			if (eventDescriptors.Count > 0) {
				Dictionary<Guid, TopicEventItemDescriptor> itemDescriptors = new Dictionary<Guid, TopicEventItemDescriptor>();
				// The query has no ORDER BY, so rows can arrive in any order; this is why each
				// parent is looked up in the dictionary instead of being taken from the previous
				// row.
				sql = @"
            SELECT
                TopicEventItemDescriptors.TopicEventItemDescriptorId,
                TopicEventItemDescriptors.TopicEventDescriptorId,
                TopicEventItemDescriptors.Name,
                TopicEventItemDescriptors.Description,
                TopicEventItemDescriptors.ImageSize,
                TopicEventItemDescriptors.ImageData
            FROM
                TopicEventItemDescriptors
            INNER JOIN
                TopicEventDescriptors
            ON
                TopicEventItemDescriptors.TopicEventDescriptorId = TopicEventDescriptors.TopicEventDescriptorId
            WHERE
                TopicEventDescriptors.TopicId = @topicId";

				using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
					AddParam(command, "topicId", topic.DataId);

					using (IDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							Guid itemDescriptorId = reader.GetGuid(0);
							Guid eventDescriptorId = reader.GetGuid(1);
							string name = reader.GetString(2);
							string description = reader.GetString(3);
							Image image = GetImage(reader, 4, 5);

							TopicEventItemDescriptor itemDescriptor = new TopicEventItemDescriptor(name, description);
							InitializeDataItem(itemDescriptor, itemDescriptorId);

							TopicEventDescriptor descriptor = null;
							// Every item row must belong to a descriptor read by the first query;
							// otherwise loading stops with InvalidOperationException.
							if (!eventDescriptors.TryGetValue(eventDescriptorId, out descriptor))
								throw new InvalidOperationException();

							itemDescriptor.Image = image;
							descriptor.ItemDescriptors.Add(itemDescriptor);
							itemDescriptors.Add(itemDescriptorId, itemDescriptor);
						}
					}
				}

				if (itemDescriptors.Count > 0) {
					// Two joins reach TopicEventDescriptors so that field rows are filtered by the
					// same topic id as the queries above.
					sql = @"
                SELECT
                    TopicEventItemFieldDescriptors.TopicEventItemFieldDescriptorId,
                    TopicEventItemFieldDescriptors.TopicEventItemDescriptorId,
                    TopicEventItemFieldDescriptors.Name,
                    TopicEventItemFieldDescriptors.Description
                FROM
                    TopicEventItemFieldDescriptors
                INNER JOIN
                    TopicEventItemDescriptors
                ON
                    TopicEventItemFieldDescriptors.TopicEventItemDescriptorId = TopicEventItemDescriptors.TopicEventItemDescriptorId
                INNER JOIN
                    TopicEventDescriptors
                ON
                    TopicEventItemDescriptors.TopicEventDescriptorId = TopicEventDescriptors.TopicEventDescriptorId
                WHERE
                    TopicEventDescriptors.TopicId = @topicId";

					using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
						AddParam(command, "topicId", topic.DataId);

						using (IDataReader reader = command.ExecuteReader()) {
							while (reader.Read()) {
								Guid fieldDescriptorId = reader.GetGuid(0);
								Guid itemDescriptorId = reader.GetGuid(1);
								string name = reader.GetString(2);
								string description = reader.GetString(3);

								TopicEventItemFieldDescriptor fieldDescriptor = new TopicEventItemFieldDescriptor(name, description);
								InitializeDataItem(fieldDescriptor, fieldDescriptorId);

								TopicEventItemDescriptor itemDescriptor = null;
								// Field rows are attached only to items read by the previous
								// query; an unknown item id throws InvalidOperationException.
								if (!itemDescriptors.TryGetValue(itemDescriptorId, out itemDescriptor))
									throw new InvalidOperationException();

								itemDescriptor.FieldDescriptors.Add(fieldDescriptor);
							}
						}
					}

					// Rules link to items through TopicEventItemRules, and each rule is stored as
					// a sized blob of XML text.
					sql = @"
                SELECT
                    Rules.RuleId,
                    TopicEventItemRules.TopicEventItemDescriptorId,
                    Rules.ContentSize,
                    Rules.ContentData,
                    Rules.IsUserDefined
                FROM
                    TopicEventItemRules
                INNER JOIN
                    Rules
                ON
                    Rules.RuleId = TopicEventItemRules.RuleId
                INNER JOIN
                    TopicEventItemDescriptors
                ON
                    TopicEventItemRules.TopicEventItemDescriptorId = TopicEventItemDescriptors.TopicEventItemDescriptorId
                INNER JOIN
                    TopicEventDescriptors
                ON
                    TopicEventItemDescriptors.TopicEventDescriptorId = TopicEventDescriptors.TopicEventDescriptorId
                WHERE
                    TopicEventDescriptors.TopicId = @topicId";

					using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
						AddParam(command, "topicId", topic.DataId);

						using (IDataReader reader = command.ExecuteReader()) {
							while (reader.Read()) {
								Guid ruleId = reader.GetGuid(0);
								Guid itemDescriptorId = reader.GetGuid(1);
								// ContentSize sets the buffer length, and GetBytes copies up to
								// that many bytes from offset 0 of ContentData. For example, a
								// size of 512 gives a 512-byte buffer, which
								// Utility.StringFromBytes then turns into the XML text.
								int contentSize = reader.GetInt32(2);
								byte[] buffer = new byte[contentSize];
								long length = reader.GetBytes(3, 0, buffer, 0, contentSize);
								bool isUserDefined = reader.GetBoolean(4);

								string content = Utility.StringFromBytes(buffer);

								Rule rule = null;
								// The XML is imported under the "rule" element name and the result
								// is cast to Rule, so content that imports as some other type
								// throws InvalidCastException.
								using (XmlTextReader reader2 = XmlImportExportImpl.CreateReader(content))
									rule = (Rule)XmlImportExportImpl.Import("rule", reader2);

								// IsUserDefined comes from its own column and is set only after
								// the import.
								rule.IsUserDefined = isUserDefined;
								InitializeDataItem(rule, ruleId);

								TopicEventItemDescriptor itemDescriptor = null;
								if (!itemDescriptors.TryGetValue(itemDescriptorId, out itemDescriptor))
									throw new InvalidOperationException();

								itemDescriptor.Rules.Add(rule);
							}
						}
					}
				}
			}

			// Called once the tree is complete; LoadTopicEventDescriptors makes the same call for
			// each rich topic in the batch path.
			topic.AccessNoteEventDescriptor();
		}

		/// <summary>
		/// Adds to categories the topics not yet in memory and then, for the rich topics among
		/// them, their descriptor trees. Only categories with SkipLoading set take part, and topics
		/// they already hold are excluded by id.
		/// </summary>
		private void RefreshCategoriesImpl(ICategoryCollection categories, IDataFilter filter, IPersistenceTransaction transaction) {
			// May be null; it is used only to show a progress message.
			ILoadTimeShell shell = Context.LoadTimeShell;

			Dictionary<Guid, Category> categoryTable = new Dictionary<Guid, Category>();
			// Ids of the topics the selected categories already hold; the query leaves these out.
			List<Guid> filteredTopicIds = new List<Guid>();

			foreach (ICategory cat in categories) {
				Category category = (Category)cat;
				Utility.EnsureNotNull(category, "category");
				// Categories still marked new are rejected with InvalidOperationException before
				// any query runs.
				if (category.IsNew)
					throw new InvalidOperationException();

				// Categories without SkipLoading are passed over here, though the final loop still
				// clears their flags.
				if ((category.Flags & DataItemFlags.SkipLoading) == 0)
					continue;

				categoryTable.Add(category.DataId, category);
				foreach (ITopic t in category.Topics) {
					filteredTopicIds.Add(t.DataId);
				}
			}

			if (categoryTable.Count > 0) {
				Dictionary<Guid, RichTopic> table = new Dictionary<Guid, RichTopic>();

				// Both id lists are built up front; topic_list is used only when it has entries.
				string cat_list = BuildList(categoryTable.Keys, true).ToString();
				string topic_list = BuildList(filteredTopicIds, true).ToString();

				StringBuilder sql = new StringBuilder();
				sql.Append("SELECT\n");
				sql.Append("    TopicId,\n");
				sql.Append("    CategoryId,\n");
				sql.Append("    Name,\n");
				sql.Append("    Description,\n");
				sql.Append("    IsRichTopic,\n");
				sql.Append("    ImageSize,\n");
				sql.Append("    ImageData,\n");
				sql.Append("    DateCreated,\n");
				sql.Append("    Flags,\n");
				sql.Append("    ContactId\n");
				sql.Append("FROM\n");
				sql.Append("    Topics\n");
				sql.Append("WHERE\n");
				// Example: categories A and B, where A already holds T1, give CategoryId IN (A, B)
				// AND TopicId NOT IN (T1). When no topics are held, the NOT IN clause is left off,
				// so it is never written with an empty list.
				sql.AppendFormat("    CategoryId IN ({0})", cat_list);

				if (filteredTopicIds.Count > 0) {
					sql.Append("AND\n");
					sql.AppendFormat("    TopicId NOT IN ({0})", topic_list);
				}

				using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
					using (IDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							Guid topicId = reader.GetGuid(0);
							Guid categoryId = reader.GetGuid(1);
							string name = reader.GetString(2);
							string description = reader.GetString(3);
							bool isRichTopic = reader.GetBoolean(4);
							Image image = GetImage(reader, 5, 6);
							DateTime creationDate = reader.GetDateTime(7);
							TopicFlags flags = (TopicFlags)reader.GetInt32(8);
							// A NULL ContactId becomes Guid.Empty, which leaves LinkedContactId
							// unset below.
							Guid linkedContactId = reader.IsDBNull(9) ? Guid.Empty : reader.GetGuid(9);

							// IsRichTopic decides which class is created; only RichTopic instances
							// go into table for descriptor loading.
							Topic topic = isRichTopic ? new RichTopic(name, description, creationDate) : new Topic(name, description, creationDate);
							topic.TopicFlags = flags;
							InitializeDataItem(topic, topicId);
							// Each newly read topic gets SkipLoading set.
							topic.Flags |= DataItemFlags.SkipLoading;

							Category category = null;
							// Each topic row must belong to one of the selected categories;
							// otherwise loading stops with InvalidOperationException.
							if (!categoryTable.TryGetValue(categoryId, out category))
								throw new InvalidOperationException();

							topic.Image = image;

							if (linkedContactId != Guid.Empty) {
								topic.LinkedContactId = Utility.IdToString(linkedContactId);
							}

							category.Topics.Add(topic);
							if (isRichTopic)
								table.Add(topicId, topic as RichTopic);
						}
					}
				}

				// The progress message and descriptor loading happen only when at least one rich
				// topic was newly read.
				if (table.Count > 0) {
					if (shell != null)
						shell.ShowMessage(@"Loading classification rules...");

					LoadTopicEventDescriptors(table, transaction);
				}
			}

			// Runs over every category passed in, including those skipped above, so all of them
			// end with SkipLoading cleared.
			foreach (ICategory c in categories) {
				ClearItemFlags(c);
				c.Flags &= ~DataItemFlags.SkipLoading;
			}
		}

		/// <summary>
		/// Adds to each rich topic in topics the event descriptors it does not hold yet, then
		/// passes only those new descriptors down for item loading. topics is keyed by topic id and
		/// supplies the parent for each row.
		/// </summary>
		private void LoadTopicEventDescriptors(Dictionary<Guid, RichTopic> topics, IPersistenceTransaction transaction) {
			Dictionary<Guid, TopicEventDescriptor> eventDescriptors = new Dictionary<Guid, TopicEventDescriptor>();
			// Ids of descriptors already attached to these topics; the query leaves them out.
			List<Guid> filteredEventDescriptorsIds = new List<Guid>();

			foreach (IRichTopic topic in topics.Values) {
				foreach (ITopicEventDescriptor ed in topic.EventDescriptors) {
					filteredEventDescriptorsIds.Add(ed.DataId);
				}
			}

			string topic_list = BuildList(topics.Keys, true).ToString();
			string ed_list = BuildList(filteredEventDescriptorsIds, true).ToString();

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT\n");
			sql.Append("    TopicEventDescriptorId,\n");
			sql.Append("    TopicId,\n");
			sql.Append("    Name,\n");
			sql.Append("    Description,\n");
			sql.Append("    [Type],\n");
			sql.Append("    ImageSize,\n");
			sql.Append("    ImageData,\n");
			sql.Append("    HasMessageDescriptor,\n");
			sql.Append("    MsgDescNameSource,\n");
			sql.Append("    MsgDescFields,\n");
			sql.Append("    MsgDescLines,\n");
			sql.Append("    MsgDescImgSizeUnread,\n");
			sql.Append("    MsgDescImgDataUnread,\n");
			sql.Append("    MsgDescImgSizeRead,\n");
			sql.Append("    MsgDescImgDataRead,\n");
			sql.Append("    MsgDescImgSizeSent,\n");
			sql.Append("    MsgDescImgDataSent,\n");
			sql.Append("    MsgDescImgSizeReplied,\n");
			sql.Append("    MsgDescImgDataReplied,\n");
			sql.Append("    MsgDescImgSizeFwd,\n");
			sql.Append("    MsgDescImgDataFwd\n");
			sql.Append("FROM\n");
			sql.Append("    TopicEventDescriptors\n");
			sql.Append("WHERE\n");
			// TopicId is selected as column 1, so every later ordinal is one higher than in
			// RefreshTopicMetaData: Type is 4, the image pair is 5/6 and the message flag is 7.
			sql.AppendFormat("    TopicId IN ({0})", topic_list);

			if (filteredEventDescriptorsIds.Count > 0) {
				sql.Append("AND\n");
				sql.AppendFormat("    TopicEventDescriptorId NOT IN ({0})", ed_list);
			}

			using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						Guid eventDescriptorId = reader.GetGuid(0);
						Guid topicId = reader.GetGuid(1);
						string name = reader.GetString(2);
						string description = reader.GetString(3);
						TopicEventDescriptorType type = (TopicEventDescriptorType)reader.GetInt32(4);
						Image image = GetImage(reader, 5, 6);

						TopicEventDescriptor descriptor = new TopicEventDescriptor(name, description, type);
						descriptor.Image = image;

						bool hasMessageDescriptor = reader.GetBoolean(7);
						if (hasMessageDescriptor) {
							TopicEventMessageDescriptor msgDescriptor = new TopicEventMessageDescriptor();
							msgDescriptor.NameSource = (TopicEventMessageDescriptor.EventNameSource)reader.GetInt32(8);
							msgDescriptor.Fields = (TopicEventMessageDescriptor.EventFields)reader.GetInt32(9);
							msgDescriptor.ExcerptLines = reader.GetInt32(10);
							msgDescriptor.Image = GetImage(reader, 11, 12);
							msgDescriptor.ReadImage = GetImage(reader, 13, 14);
							msgDescriptor.SentImage = GetImage(reader, 15, 16);
							msgDescriptor.RepliedImage = GetImage(reader, 17, 18);
							msgDescriptor.ForwardedImage = GetImage(reader, 19, 20);

							descriptor.MessageDescriptor = msgDescriptor;
						}

						InitializeDataItem(descriptor, eventDescriptorId);

						RichTopic topic = null;
						if (!topics.TryGetValue(topicId, out topic))
							throw new InvalidOperationException();

						topic.EventDescriptors.Add(descriptor);
						// Only descriptors read here enter the dictionary, so the next level
						// queries items for new descriptors only.
						eventDescriptors.Add(eventDescriptorId, descriptor);
					}
				}
			}

			if (eventDescriptors.Count > 0)
				LoadTopicEventItemDescriptors(eventDescriptors, transaction);

			// Runs for every topic passed in, including those that received no new descriptors.
			foreach (RichTopic topic in topics.Values) {
				topic.AccessNoteEventDescriptor();
			}
		}

		/// <summary>
		/// Adds to the given event descriptors the item descriptors they lack, then loads fields
		/// and rules for the new items only.
		/// </summary>
		private void LoadTopicEventItemDescriptors(Dictionary<Guid, TopicEventDescriptor> eventDescriptors, IPersistenceTransaction transaction) {
			Dictionary<Guid, TopicEventItemDescriptor> itemDescriptors = new Dictionary<Guid, TopicEventItemDescriptor>();
			List<Guid> filteredItemDescriptorIds = new List<Guid>();

			foreach (ITopicEventDescriptor ed in eventDescriptors.Values) {
				foreach (ITopicEventItemDescriptor id in ed.ItemDescriptors) {
					filteredItemDescriptorIds.Add(id.DataId);
				}
			}

			// ed_list comes from the dictionary keys, which hold only the descriptors the caller's
			// query created.
			string ed_list = BuildList(eventDescriptors.Keys, true).ToString();
			string id_list = BuildList(filteredItemDescriptorIds, true).ToString();

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT\n");
			sql.Append("    TopicEventItemDescriptorId,\n");
			sql.Append("    TopicEventDescriptorId,\n");
			sql.Append("    Name,\n");
			sql.Append("    Description,\n");
			sql.Append("    ImageSize,\n");
			sql.Append("    ImageData\n");
			sql.Append("FROM\n");
			sql.Append("    TopicEventItemDescriptors\n");
			sql.Append("WHERE\n");
			sql.AppendFormat("    TopicEventDescriptorId IN ({0})", ed_list);

			// As at the other levels, the NOT IN clause is added only when some item ids are
			// already held.
			if (filteredItemDescriptorIds.Count > 0) {
				sql.Append("AND\n");
				sql.AppendFormat("    TopicEventItemDescriptorId NOT IN ({0})", id_list);
			}

			using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						Guid itemDescriptorId = reader.GetGuid(0);
						Guid eventDescriptorId = reader.GetGuid(1);
						string name = reader.GetString(2);
						string description = reader.GetString(3);
						Image image = GetImage(reader, 4, 5);

						TopicEventItemDescriptor itemDescriptor = new TopicEventItemDescriptor(name, description);
						InitializeDataItem(itemDescriptor, itemDescriptorId);

						TopicEventDescriptor descriptor = null;
						// Every item row must belong to one of the given descriptors; otherwise
						// loading stops with InvalidOperationException.
						if (!eventDescriptors.TryGetValue(eventDescriptorId, out descriptor))
							throw new InvalidOperationException();

						itemDescriptor.Image = image;
						descriptor.ItemDescriptors.Add(itemDescriptor);
						itemDescriptors.Add(itemDescriptorId, itemDescriptor);
					}
				}
			}

			if (itemDescriptors.Count > 0) {
				// Fields are loaded before rules, and both receive the same dictionary of new
				// items.
				LoadTopicEventItemFieldDescriptors(itemDescriptors, transaction);
				LoadTopicEventItemRules(itemDescriptors, transaction);
			}
		}

		/// <summary>
		/// Last field step of the batch chain: attaches to the given items the field descriptors
		/// they do not already hold. Fields are leaves of the tree, so nothing is passed further
		/// down.
		/// </summary>
		private void LoadTopicEventItemFieldDescriptors(Dictionary<Guid, TopicEventItemDescriptor> itemDescriptors, IPersistenceTransaction transaction) {
			List<Guid> filteredFieldDescriptorIds = new List<Guid>();
			foreach (ITopicEventItemDescriptor id in itemDescriptors.Values) {
				foreach (ITopicEventItemFieldDescriptor fd in id.FieldDescriptors) {
					filteredFieldDescriptorIds.Add(fd.DataId);
				}
			}

			string id_list = BuildList(itemDescriptors.Keys, true).ToString();
			string fd_list = BuildList(filteredFieldDescriptorIds, true).ToString();

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT\n");
			sql.Append("    TopicEventItemFieldDescriptorId,\n");
			sql.Append("    TopicEventItemDescriptorId,\n");
			sql.Append("    Name,\n");
			sql.Append("    Description\n");
			sql.Append("FROM\n");
			sql.Append("    TopicEventItemFieldDescriptors\n");
			sql.Append("WHERE\n");
			// Example: items I1 and I2, where I1 already holds field F1, give
			// TopicEventItemDescriptorId IN (I1, I2) AND TopicEventItemFieldDescriptorId NOT IN
			// (F1).
			sql.AppendFormat("    TopicEventItemDescriptorId IN ({0})", id_list);

			if (filteredFieldDescriptorIds.Count > 0) {
				sql.Append("AND\n");
				sql.AppendFormat("    TopicEventItemFieldDescriptorId NOT IN ({0})", fd_list);
			}

			using (IDbCommand command = BuildDynamicSql(transaction, sql.ToString())) {
				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						Guid fieldDescriptorId = reader.GetGuid(0);
						Guid itemDescriptorId = reader.GetGuid(1);
						string name = reader.GetString(2);
						string description = reader.GetString(3);

						TopicEventItemFieldDescriptor fieldDescriptor = new TopicEventItemFieldDescriptor(name, description);
						InitializeDataItem(fieldDescriptor, fieldDescriptorId);

						TopicEventItemDescriptor itemDescriptor = null;
						// Every field row must belong to one of the given items; otherwise loading
						// stops with InvalidOperationException.
						if (!itemDescriptors.TryGetValue(itemDescriptorId, out itemDescriptor))
							throw new InvalidOperationException();

						itemDescriptor.FieldDescriptors.Add(fieldDescriptor);
					}
				}
			}
		}
	}
}
