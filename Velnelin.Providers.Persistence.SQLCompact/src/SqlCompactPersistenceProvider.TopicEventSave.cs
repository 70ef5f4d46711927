/*
 * Writes topic events, their items and item field values, and topic document events through stored
 * procedures on the caller's transaction, and loads categories, user-defined rules and the topics
 * of a category. Each save walks a collection and, per element, skips unchanged data, inserts new
 * rows or runs one update statement per set dirty flag, then raises OnDataItemSaved. Events are
 * saved before their items, and items before their field values, so child rows are written after
 * the parent's id is in place. Categories are loaded marked Partial, and RefreshAllCategoriesImpl
 * later fills in their topics and drops that flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Xml;

using Velnelin.Core;
using Rule = Velnelin.Core.Rule;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    #region SqlCompactPersistenceProvider Class

    /// <summary>
    /// SqlCompactPersistenceProvider, provides a persistence store
    /// </summary>
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
    {
        #region TopicEvents

        private void SaveTopicEventsImpl(IUser owner, ITopicEventCollection events, IPersistenceTransaction transaction)
        {
            // Each element is cast to the concrete TopicEvent and saved with the same transaction,
            // so every row written for the collection commits or rolls back together.
            foreach (ITopicEvent topicEvent in events)
                SaveTopicEventImpl(owner, topicEvent as TopicEvent, transaction);
        }

        private void SaveTopicEventImpl(IUser owner, TopicEvent topicEvent, IPersistenceTransaction transaction)
        {
            // An event that is neither new nor dirty writes nothing, and OnDataItemSaved is not
            // raised for it.
            if (!(topicEvent.IsNew || topicEvent.Dirty))
                return;

            if (topicEvent.IsNew)
                AddTopicEventImpl(owner, topicEvent, transaction);
            else
                UpdateTopicEventImpl(owner, topicEvent, transaction);

            // Raised after either the insert or the update path has finished, including a
            // confirmation event that only added items.
            OnDataItemSaved(topicEvent);
        }

        private bool IsConfirmationEvent(ITopicEvent topicEvent)
        {
            // Returns true when the name or the description is missing and there is exactly one
            // item. For example, Name null, Description "x" and one item gives true. Both set
            // gives false, whatever the item count.
            return (topicEvent.Name == null || topicEvent.Description == null) && topicEvent.Items.Count == 1;
        }

        private void AddTopicEventImpl(IUser owner, TopicEvent topicEvent, IPersistenceTransaction transaction)
        {
            // A confirmation event gets no row of its own. Its single item is inserted under every
            // stored event that shares its group key for this owner. If no event matches, nothing
            // is written.
            if (IsConfirmationEvent(topicEvent))
            {
                TopicEventItem item = topicEvent.Items[0] as TopicEventItem;
                List<Guid> topicEventIds = LoadEventIdsByGroupKey(owner, topicEvent.GroupKey);
                foreach (Guid topicEventId in topicEventIds)
                    AddTopicEventItemImpl(owner, item, topicEventId, transaction);
                return;
            }

            // Inserts the event row. The message state and event flags enums are stored as their
            // integer values.
            using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventInsert"))
            {
                AddContentParams(cmd, topicEvent);
                AddParam(cmd, "argTopicId", topicEvent.Descriptor.Topic.DataId);
                AddParam(cmd, "argDescriptorId", topicEvent.Descriptor.DataId);
                AddParam(cmd, "argGroupKey", topicEvent.GroupKey);
                AddParam(cmd, "argStartDate", topicEvent.Period.Start);
                AddParam(cmd, "argEndDate", topicEvent.Period.End);
                AddParam(cmd, "argMessageState", (int)topicEvent.MessageState);
                AddParam(cmd, "argSourceMessageId", topicEvent.SourceMessageId);
                AddParam(cmd, "argEventFlags", (int)topicEvent.EventFlags);
                cmd.ExecuteNonQuery();
            }

            // Items are written only after the event row is inserted, each referencing
            // topicEvent.DataId. They go through SaveTopicEventItemImpl, so only new or dirty
            // items are written.
            SaveTopicEventItemsImpl(owner, topicEvent.Items, topicEvent, transaction);
        }

        private void UpdateTopicEventImpl(IUser owner, TopicEvent topicEvent, IPersistenceTransaction transaction)
        {
            // The dirty flags are tested independently, so one call may run zero, one or several
            // statements. Only the parts marked dirty are rewritten.
            TopicEventDirtyFlags flags = topicEvent.DirtyFlags;

            if ((flags & TopicEventDirtyFlags.Core) != 0)
            {
                // The core update rewrites content and the period's start and end; group key,
                // descriptor and source message are not part of it.
                using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventUpdateCore"))
                {
                    AddContentParams(cmd, topicEvent);
                    AddParam(cmd, "argStartDate", topicEvent.Period.Start);
                    AddParam(cmd, "argEndDate", topicEvent.Period.End);
                    cmd.ExecuteNonQuery();
                }
            }

            // The message state has its own statement, keyed by the event's DataId, so a state
            // change alone does not rewrite content.
            if ((flags & TopicEventDirtyFlags.MessageState) != 0)
            {
                using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventUpdateMessageState"))
                {
                    AddParam(cmd, "argId", topicEvent.DataId);
                    AddParam(cmd, "argMessageState", (int)topicEvent.MessageState);
                    cmd.ExecuteNonQuery();
                }
            }

            // Items are revisited only when the Items flag is set; each item then applies its own
            // new or dirty check.
            if ((flags & TopicEventDirtyFlags.Items) != 0)
            {
                SaveTopicEventItemsImpl(owner, topicEvent.Items, topicEvent, transaction);
            }
        }

        #endregion

        #region TopicEventItems

        /// <summary>
        /// Saves each item under the given event, casting both item and event to their concrete
        /// types for SaveTopicEventItemImpl.
        /// </summary>
        private void SaveTopicEventItemsImpl(
            IUser owner,
            ITopicEventItemCollection items,
            ITopicEvent topicEvent,
            IPersistenceTransaction transaction)
        {
            foreach (ITopicEventItem item in items)
                SaveTopicEventItemImpl(owner, item as TopicEventItem, topicEvent as TopicEvent, transaction);
        }

        /// <summary>
        /// This overload passes every item straight to the update path without the IsNew or Dirty
        /// check and without raising OnDataItemSaved. An item with no dirty flags set writes
        /// nothing.
        /// </summary>
        private void SaveTopicEventItemsImpl(IUser owner, ITopicEventItemCollection items, IPersistenceTransaction transaction)
        {
            foreach (ITopicEventItem item in items)
                UpdateTopicEventItemImpl(owner, item as TopicEventItem, transaction);
        }

        private void SaveTopicEventItemImpl(IUser owner, TopicEventItem item, TopicEvent topicEvent, IPersistenceTransaction transaction)
        {
            // Same rule as for events: unchanged items are skipped and no save notification is
            // raised.
            if (!(item.IsNew || item.Dirty))
                return;

            // New items are inserted under topicEvent.DataId. Existing ones are updated by their
            // own flags.
            if (item.IsNew)
                AddTopicEventItemImpl(owner, item, topicEvent.DataId, transaction);
            else
                UpdateTopicEventItemImpl(owner, item, transaction);

            OnDataItemSaved(item);
        }

        private void AddTopicEventItemImpl(IUser owner, TopicEventItem item, Guid topicEventDataId, IPersistenceTransaction transaction)
        {
            // Inserts the item row, linking it to the given event id rather than to the item's own
            // event. This is what lets a confirmation item be attached to several events.
            using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventItemInsert"))
            {
                AddContentParams(cmd, item);
                AddParam(cmd, "argEventId", topicEventDataId);
                AddParam(cmd, "argDescriptorId", item.Descriptor.DataId);
                AddParam(cmd, "argGroupKey", item.GroupKey);
                AddParam(cmd, "argSourceMessageId", item.SourceMessageId);
                AddParam(cmd, "argItemDate", item.Date);
                cmd.ExecuteNonQuery();
            }

            // Field values are inserted after the item row, using the item's DataId as their
            // parent.
            AddTopicEventItemFieldValuesImpl(item, transaction);
        }

        private void UpdateTopicEventItemImpl(IUser owner, TopicEventItem item, IPersistenceTransaction transaction)
        {
            // As with events, the core and field value flags each trigger their own write.
            TopicEventItemDirtyFlags flags = item.DirtyFlags;

            if ((flags & TopicEventItemDirtyFlags.Core) != 0)
            {
                using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventItemUpdateCore"))
                {
                    AddContentParams(cmd, item);
                    AddParam(cmd, "argDate", item.Date);
                    cmd.ExecuteNonQuery();
                }
            }

            if ((flags & TopicEventItemDirtyFlags.FieldValues) != 0)
            {
                SaveTopicEventItemFieldValuesImpl(owner, item, transaction);
            }
        }

        /// <summary>
        /// Field values are replaced, not merged. All stored values for the item are deleted and
        /// the current set is inserted, so removed fields disappear. An item with no values ends up
        /// with none stored.
        /// </summary>
        private void SaveTopicEventItemFieldValuesImpl(IUser owner, ITopicEventItem item, IPersistenceTransaction transaction)
        {
            using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventItemFieldValuesDelete"))
            {
                AddParam(cmd, "argTopicEventItemId", item.DataId);
                cmd.ExecuteNonQuery();
            }

            AddTopicEventItemFieldValuesImpl(item, transaction);
        }

        private void AddTopicEventItemFieldValuesImpl(ITopicEventItem item, IPersistenceTransaction transaction)
        {
            // With no values, no insert command is built at all.
            if (item.FieldValues.Count == 0)
                return;

            // One command is prepared and its parameters reused for every field value. The initial
            // values only create the parameters and are overwritten on each pass. Ids are sent as
            // strings through IdToString.
            using (IDbCommand cmd = BuildProcedure(transaction, "TopicEventItemFieldValueInsert"))
            {
                IDataParameter argId = AddParam(cmd, "argId", Utility.NewId());
                IDataParameter argEventItemId = AddParam(cmd, "argEventItemId", Utility.NewId());
                IDataParameter argDescriptorId = AddParam(cmd, "argDescriptorId", Utility.NewId());
                IDataParameter argValue = AddParam(cmd, "argValue", String.Empty);
                IDataParameter argValueSize = AddParam(cmd, "argValueSize", 0);
                IDataParameter argValueData = AddParamNonTyped(cmd, "argValueData", new byte[0]);

                foreach (ITopicEventItemField fieldValue in item.FieldValues)
                {
                    argId.Value = Utility.IdToString(fieldValue.DataId);
                    argEventItemId.Value = Utility.IdToString(item.DataId);
                    argDescriptorId.Value = Utility.IdToString(fieldValue.Descriptor.DataId);

                    // Values longer than 4000 characters go to the binary column as bytes, with
                    // their byte count in argValueSize, and argValue is DBNull. Shorter values go
                    // to the text column with size and data DBNull. A 4000-character value still
                    // takes the text path. A 4001-character value takes the binary path.
                    if (fieldValue.Value.Length > 4000)
                    {
                        byte[] data = Utility.StringToBytes(fieldValue.Value);
                        argValue.Value = DBNull.Value;
                        argValueSize.Value = data.Length;
                        argValueData.Value = data;
                    }
                    else
                    {
                        argValue.Value = fieldValue.Value;
                        argValueSize.Value = DBNull.Value;
                        argValueData.Value = DBNull.Value;
                    }

                    // Runs once per field value with the parameters set above, so each value
                    // becomes one row.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region TopicDocumentEvents

        private void SaveTopicDocumentEventsImpl(ITopicDocumentEventCollection events, IPersistenceTransaction transaction)
        {
            // Each element is cast to the concrete TopicDocumentEvent and saved on the shared
            // transaction.
            foreach (ITopicDocumentEvent topicEvent in events)
                SaveTopicDocumentEventImpl(topicEvent as TopicDocumentEvent, transaction);
        }

        private void SaveTopicDocumentEventImpl(TopicDocumentEvent topicEvent, IPersistenceTransaction transaction)
        {
            // Document events are insert-only. An existing one is never updated, even if changed,
            // and raises no save notification.
            if (!topicEvent.IsNew)
                return;

            AddTopicDocumentEventImpl(topicEvent, transaction);
            OnDataItemSaved(topicEvent);
        }

        private void AddTopicDocumentEventImpl(TopicDocumentEvent topicEvent, IPersistenceTransaction transaction)
        {
            // Stores the topic id, file path, event date and document kind as an integer, plus the
            // content parameters.
            using (IDbCommand cmd = BuildProcedure(transaction, "TopicDocumentEventInsert"))
            {
                AddContentParams(cmd, topicEvent);
                AddParam(cmd, "argTopicId", topicEvent.Topic.DataId);
                AddParam(cmd, "argFilePath", topicEvent.FilePath);
                AddParam(cmd, "argEventDate", topicEvent.EventDate);
                AddParam(cmd, "argDocKind", (int)topicEvent.DocumentKind);
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region Categories
        /// <summary>
        /// Loads all categories of the owner
        /// </summary>
        /// <returns>CategoryCollection</returns>
        private ICategoryCollection LoadCategoriesImpl(IUser owner, IDataFilter filter, IPersistenceTransaction transaction)
        {
            // Progress messages are shown only when a load-time shell is present. Loading works
            // the same without one.
            ILoadTimeShell loadTimeShell = Context.LoadTimeShell;
            CategoryCollection categories = new CategoryCollection();
            using (IDbCommand cmd = BuildProcedure(transaction, "LoadCategories"))
            {
                AddParam(cmd, "argUserId", owner.DataId);
                using (IDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        // Column ordinals follow the procedure's result order: id, name,
                        // description, keywords, image size and data at 4 and 5, creation date,
                        // flags.
                        Guid categoryId = reader.GetGuid(0);
                        string name = reader.GetString(1);
                        if (loadTimeShell != null)
                            loadTimeShell.ShowMessage(String.Format("Loading category {0}", name));
                        string description = reader.GetString(2);
                        string keywords = reader.GetString(3);
                        Image image = GetImage(reader, 4, 5);
                        DateTime dateCreated = reader.GetDateTime(6);
                        CategoryFlags flags = (CategoryFlags)reader.GetInt32(7);
                        Category category = new Category(name, description, dateCreated);
                        category.CategoryFlags = flags;
                        category.Keywords = keywords;
                        category.Image = image;
                        InitializeDataItem(category, categoryId);
                        // Each category is returned marked Partial, without its topics.
                        // RefreshCategoryImpl later loads the topics and removes the flag.
                        category.Flags |= DataItemFlags.Partial;
                        categories.Add(category);
                    }
            }

            return categories;
        }

        #endregion  // Categories

        #region Rules

        private IRuleCollection LoadRulesImpl(IUser owner, IDataFilter filter, IPersistenceTransaction transaction)
        {
            RuleCollection list = new RuleCollection();
            using (IDbCommand cmd = BuildProcedure(transaction, "LoadUserDefinedRules"))
            {
                AddParam(cmd, "argUserId", owner.DataId);
                using (IDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        Guid id = reader.GetGuid(0);
                        // A rule is stored as XML bytes. Column 1 holds the byte count and column
                        // 2 the bytes, so the buffer is sized exactly before reading.
                        int bytesLen = reader.GetInt32(1);
                        byte[] bytes = new byte[bytesLen];
                        long n = reader.GetBytes(2, 0, bytes, 0, bytesLen);
                        string xml = Utility.StringFromBytes(bytes);
                        using (XmlTextReader r = XmlImportExportImpl.CreateReader(xml))
                        {
                            // The text is parsed with "rule" as the expected element and cast to
                            // Rule.
                            Rule rule = (Rule)XmlImportExportImpl.Import("rule", r);
                            InitializeDataItem(rule, id);
                            // Every rule loaded here comes from the owner's stored rules and is
                            // flagged user-defined.
                            rule.IsUserDefined = true;
                            list.Add(rule);
                        }
                    }
            }

            return list;
        }

        #endregion

        #region Topics

        private void RefreshAllCategoriesImpl(ICategoryCollection categories, IPersistenceTransaction transaction)
        {
            ILoadTimeShell loadTimeShell = Context.LoadTimeShell;
            foreach (ICategory c in categories)
            {
                Category category = (Category)c;
                // New categories and ones already fully loaded are skipped, so calling this again
                // refreshes only categories still pending.
                if (category.IsNew || !category.IsPartiallyLoaded)
                    continue;
                if (loadTimeShell != null)
                    loadTimeShell.ShowMessage(String.Format("Loading category '{0}'...", category.Name));
                RefreshCategoryImpl(category, transaction);
            }
        }

        private void RefreshCategoryImpl(Category category, IPersistenceTransaction transaction)
        {
            ILoadTimeShell loadTimeShell = Context.LoadTimeShell;
            // Inline SQL filtered by category. The parameter added below as "categoryId" binds to
            // @categoryId.
            string strSql = @"
        SELECT
            TopicId,
            Name,
            Description,
            IsRichTopic,
            ImageSize,
            ImageData,
            DateCreated,
            Flags,
            ContactId
        FROM
            Topics
        WHERE
            CategoryId = @categoryId";

            using (IDbCommand cmd = BuildDynamicSql(transaction, strSql.ToString()))
            {
                AddParam(cmd, "categoryId", category.DataId);

                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinals match the SELECT list. Image size and data are at 4 and 5, and
                        // ContactId at 8.
                        Guid topicId = reader.GetGuid(0);
                        string name = reader.GetString(1);
                        string description = reader.GetString(2);
                        bool isRichTopic = reader.GetBoolean(3);
                        Image image = GetImage(reader, 4, 5);
                        DateTime dateCreated = reader.GetDateTime(6);
                        TopicFlags flags = (TopicFlags)reader.GetInt32(7);
                        // ContactId may be NULL. It then maps to Guid.Empty and no linked contact
                        // is set.
                        Guid contactId = reader.IsDBNull(8) ? Guid.Empty : reader.GetGuid(8);
                        // The IsRichTopic column decides whether a RichTopic or a plain Topic is
                        // built.
                        Topic topic = isRichTopic ? new RichTopic(name, description, dateCreated) : new Topic(name, description, dateCreated);
                        topic.TopicFlags = flags;
                        InitializeDataItem(topic, topicId);
                        // Topics are added marked Partial, since only their header columns are
                        // read here.
                        topic.Flags |= DataItemFlags.Partial;
                        topic.Image = image;
                        if (contactId != Guid.Empty)
                        {
                            topic.LinkedContactId = Utility.IdToString(contactId);
                        }
                        category.Topics.Add(topic);
                        // Rich topics have their metadata loaded right away, inside the read loop
                        // and on the same transaction, while this reader is still open.
                        if (topic is RichTopic)
                        {
                            if (loadTimeShell != null)
                                loadTimeShell.ShowMessage(String.Format("Loading topic {0}...", topic.Name));
                            RefreshTopicMetaData((RichTopic)topic, transaction);
                        }
                    }
                }
            }

            // Runs only after every topic row is read. Item flags are cleared and Partial removed,
            // so RefreshAllCategoriesImpl treats the category as fully loaded from now on.
            ClearItemFlags(category);
            category.Flags &= ~DataItemFlags.Partial;
        }

        #endregion  // Topics
    }
	#endregion
}
