/*
 * Loads topic data from a SQL Server Compact database into in-memory topic objects and attaches
 * rules to event item descriptors. RefreshTopicImpl fills a single topic. A topic flagged DocsOnly
 * gets only its document events. Any other topic gets its events, then their items, then the
 * items' field values, with each later query finding its owners in maps filled by the earlier one,
 * so the order of the three queries matters. RefreshTopicsImpl batches several topics and loads
 * only the events and document events that they do not already hold. Both methods can narrow their
 * queries by a relative date range taken from a search filter.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Data.SqlServerCe;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Velnelin.Core;
using Rule = Velnelin.Core.Rule;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    public sealed partial class SqlCompactPersistenceProvider :
        PluginBase,
        ITransactionalPersistenceProvider,
        IUpgradeablePersistenceProvider
    {
        #region Private Methods

        /// <summary>
        /// Collects the ids of rules already attached to the descriptors, then queries every rule
        /// linked to the descriptors in the dictionary that is not among those ids. Each rule's
        /// stored XML is turned back into a Rule, and the rule is appended to the Rules collection
        /// of the descriptor named in its row. Calling the method again adds nothing for rules that
        /// are already present.
        /// </summary>
        private void LoadTopicEventItemRules(
            Dictionary<Guid, TopicEventItemDescriptor> itemDescriptors,
            IPersistenceTransaction transaction)
        {
            // Holds the ids of rules already loaded, so the query returns only the rules each
            // descriptor is still missing.
            List<Guid> ruleIds = new List<Guid>();
            foreach (ITopicEventItemDescriptor itemDescriptor in itemDescriptors.Values)
            {
                foreach (IRule rule in itemDescriptor.Rules)
                {
                    ruleIds.Add(rule.DataId);
                }
            }

            // load the rules
            string ids = BuildList<Guid, TopicEventItemDescriptor>(itemDescriptors.Keys, true).ToString();
            // The id lists are written into the SQL text itself rather than passed as parameters.
            string ruleIdList = BuildList(ruleIds, true).ToString();
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT\n");
            sql.Append("    Rules.RuleId,\n");
            sql.Append("    TopicEventItemRules.TopicEventItemDescriptorId,\n");
            sql.Append("    Rules.ContentSize,\n");
            sql.Append("    Rules.ContentData,\n");
            sql.Append("    Rules.IsUserDefined\n");
            sql.Append("FROM\n");
            sql.Append("    Rules\n");
            sql.Append("INNER JOIN\n");
            sql.Append("    TopicEventItemRules\n");
            sql.Append("ON\n");
            sql.Append("    Rules.RuleId = TopicEventItemRules.RuleId\n");
            sql.Append("WHERE\n");
            // The IN clause has no trailing newline, so the optional AND starts straight after the
            // closing parenthesis; SQL still splits the tokens there.
            sql.AppendFormat("    TopicEventItemRules.TopicEventItemDescriptorId IN ({0})", ids);
            // When no rule is attached yet, the exclusion clause is left out and every rule linked
            // to the listed descriptors comes back.
            if (ruleIds.Count > 0)
            {
                sql.Append("AND\n");
                sql.AppendFormat("    Rules.RuleId NOT IN ({0})", ruleIdList);
            }

            using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Guid ruleId = reader.GetGuid(0);
                    Guid itemDescId = reader.GetGuid(1);
                    // ContentSize holds the byte length of the ContentData blob; the buffer is
                    // sized to it and filled from offset 0 in a single GetBytes call.
                    int size = reader.GetInt32(2);
                    byte[] data = new byte[size];
                    long numBytes = reader.GetBytes(3, 0, data, 0, size);
                    bool isUserDefined = reader.GetBoolean(4);
                    // The blob holds the rule's XML as bytes, and Utility turns it back into a
                    // string for the XML reader.
                    string xml = Utility.StringFromBytes(data);

                    Rule rule = null;
                    using (XmlTextReader xmlReader = XmlImportExportImpl.CreateReader(xml))
                    {
                        // The reader is imported under the "rule" element name, and the result is
                        // cast to Rule, so any other imported type throws InvalidCastException.
                        rule = (Rule) XmlImportExportImpl.Import("rule", xmlReader);
                    }

                    // IsUserDefined is stored in its own column, so it is set on the rule after
                    // the XML import.
                    rule.IsUserDefined = isUserDefined;
                    // Ties the row's RuleId to the new rule object through InitializeDataItem.
                    InitializeDataItem(rule, ruleId);

                    TopicEventItemDescriptor itemDescriptor = null;
                    // A row whose descriptor id is not a key in the dictionary throws instead of
                    // being dropped.
                    if (!itemDescriptors.TryGetValue(itemDescId, out itemDescriptor))
                    {
                        throw new InvalidOperationException();
                    }

                    itemDescriptor.Rules.Add(rule);
                }
            }
        }

        /// <summary>
        /// Turns an image into the bytes stored in a size and data column pair: Utility first
        /// renders it as a string, then as bytes. A null image becomes an empty array, so its
        /// stored size is 0, and GetImage reads a size of 0 back as null.
        /// </summary>
        private static byte[] GetImageData(Image image)
        {
            if (image == null)
            {
                return new byte[0];
            }
            else
            {
                return Utility.StringToBytes(Utility.ImageToString(image));
            }
        }

        /// <summary>
        /// Reads an image from a size column and a data column, and is the reverse of GetImageData.
        /// The blob is read and decoded only when the size is above zero; otherwise the method
        /// returns null. For example, a row written from a null image has size 0 and yields null.
        /// </summary>
        private static Image GetImage(IDataReader reader, int sizePos, int dataPos)
        {
            Image image = null;

            int size = reader.GetInt32(sizePos);
            if (size > 0)
            {
                byte[] data = new byte[size];
                long numBytes = reader.GetBytes(dataPos, 0, data, 0, size);
                string repr = Utility.StringFromBytes(data);
                image = Utility.StringToImage(repr);
            }

            return image;
        }

        private void RefreshTopicImpl(
            RichTopic topic,
            IDataFilter filter,
            IPersistenceTransaction transaction)
        {
            // Descriptors are resolved by id through this repository for each event, item and
            // field value that is read.
            IContentMetaDataRepository repository = repository_;

            // extract the search, if any
            RelativeDateRangeSearchConditionData searchData = null;
            ISearchFilter searchFilter = filter as ISearchFilter;
            // The start date is the default column for date searches; a "SearchByStartDate"
            // attribute overrides it and must hold a bool, or the cast throws.
            bool searchByStartDate = true;
            if (searchFilter != null)
            {
                IDictionary<string, object> attributes = searchFilter.Attributes;
                object temp = null;
                if (attributes.TryGetValue("SearchByStartDate", out temp))
                {
                    searchByStartDate = (bool) temp;
                }
            }

            if (searchFilter != null)
            {
                Search search = searchFilter.Search as Search;
                if (search != null)
                {
                    // Only the first condition of the search template is considered. Its data must
                    // be RelativeDateRangeSearchConditionData, or the cast below throws
                    // InvalidCastException.
                    ISearchCondition searchCondition = search.Template.Conditions[0];

                    ISearchConditionData conditionData = null;
                    if (search.Data.TryGetValue(searchCondition, out conditionData))
                    {
                        RelativeDateRangeSearchConditionData relDateRangeSearchData = (RelativeDateRangeSearchConditionData) conditionData;
                        // A match type of Invalid means no date filter: searchData stays null and
                        // the queries below keep only their topic id filter.
                        if (relDateRangeSearchData.Options.Type != MatchType.Invalid)
                        {
                            searchData = relDateRangeSearchData;
                        }
                    }
                }
            }

            // The prefix is a marker placed before the date column, so one generated clause can be
            // retargeted per query. It is replaced with nothing for the plain TopicEvents query
            // and with "te." for the joined ones. For example, with the start date,
            // "<topic_events>[StartDate]" becomes "[StartDate]" or "te.[StartDate]" wherever
            // GetDateSearchSQL wrote the field text.
            string prefix = "<topic_events>";
            string sqlUpcomingTopicEvents = null;
            string sqlDocumentEvents = null;

            if (searchData != null)
            {
                string dateField = String.Format(
                    "{0}{1}",
                    prefix,
                    (searchByStartDate ? "[StartDate]" : "[EndDate]"));
                sqlUpcomingTopicEvents = GetDateSearchSQL(dateField, searchData);

                // Document events are always filtered on EventDate, whichever date
                // SearchByStartDate chooses for topic events.
                sqlDocumentEvents = GetDateSearchSQL("TopicDocumentEvents.EventDate", searchData);
            }

            // if we require document events, load them now
            string sql = null;
            // DocsOnly picks exactly one of two paths. A DocsOnly topic gets only its document
            // events, and every other topic gets its events, items and field values but no
            // document events.
            bool refreshDocumentEvents =
                (topic.TopicFlags & TopicFlags.DocsOnly) > 0;
            if (refreshDocumentEvents)
            {
                // The topic id goes in as the @topicId parameter; only the optional date clause is
                // spliced into the text.
                sql = @"
                SELECT
                    TopicDocumentEventId,
                    TopicId,
                    Name,
                    Description,
                    FilePath,
                    EventDate,
                    DocumentKind
                FROM
                    TopicDocumentEvents
                WHERE
                    TopicId = @topicId";

                if (sqlDocumentEvents != null)
                {
                    sql += " AND " + sqlDocumentEvents;
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                {
                    AddParam(cmd, "topicId", topic.DataId);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid id = reader.GetGuid(0);
                            Guid topicId = reader.GetGuid(1);
                            string name = reader.GetString(2);
                            string description = reader.GetString(3);
                            string filePath = reader.GetString(4);
                            DateTime date = reader.GetDateTime(5);
                            DocumentKind kind = (DocumentKind) reader.GetInt32(6);

                            TopicDocumentEvent documentEvent =
                                new TopicDocumentEvent(kind, filePath, date, name, description);
                            InitializeDataItem(documentEvent, id);
                            // Each document event is marked fully loaded by clearing LazyLoad once
                            // it has been added to the topic.
                            topic.DocumentEvents.Add(documentEvent);
                            documentEvent.Flags &= ~DataItemFlags.LazyLoad;
                        }
                    }
                }

                // Clears the topic's own LazyLoad flag once its document events are in place.
                topic.Flags &= ~DataItemFlags.LazyLoad;
            }
            // otherwise load the topic events
            else
            {
                // load topic events
                Dictionary<Guid, TopicEvent> eventMap = new Dictionary<Guid, TopicEvent>();
                // eventMap, keyed by TopicEventId, is what the item query uses to find each item's
                // owning event.
                sql = @"
            SELECT
                TopicEventId,
                TopicEventDescriptorId,
                TopicId,
                Name,
                Description,
                GroupKey,
                StartDate,
                EndDate,
                MessageState,
                SourceMessageId,
                EventFlags
            FROM
                TopicEvents
            WHERE
                TopicId = @topicId";
                // Removing the prefix leaves a bare column name, which resolves against
                // TopicEvents, the only table in this query.
                if (sqlUpcomingTopicEvents != null)
                {
                    sql += " AND " + sqlUpcomingTopicEvents.Replace(prefix, "");
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                {
                    AddParam(cmd, "topicId", topic.DataId);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid eventId = reader.GetGuid(0);
                            Guid descId = reader.GetGuid(1);
                            Guid ownerId = reader.GetGuid(2);
                            string name = reader.GetString(3);
                            string description = reader.GetString(4);
                            string groupKey = reader.GetString(5);
                            DateTime start = reader.GetDateTime(6);
                            DateTime end = reader.GetDateTime(7);
                            MessageState state = (MessageState) reader.GetInt32(8);
                            // SourceMessageId can be NULL in the table, and a NULL is read as
                            // Guid.Empty.
                            Guid sourceMessageId = reader.IsDBNull(9) ? Guid.Empty : reader.GetGuid(9);
                            TopicEventFlags flags = (TopicEventFlags) reader.GetInt32(10);

                            TopicEvent topicEvent =
                                new TopicEvent(flags, name, description, groupKey);
                            topicEvent.Period = new Period(start, end);
                            topicEvent.MessageState = state;
                            topicEvent.SourceMessageId = sourceMessageId;
                            InitializeDataItem(topicEvent, eventId);

                            // The descriptor is looked up by the string form of the stored id,
                            // using the repository cached above.
                            ITopicEventDescriptor targetDescriptor =
                                repository.TopicEventDescriptors.GetById(
                                    Utility.IdToString(descId));
                            topicEvent.Descriptor = targetDescriptor;

                            topic.Events.Add(topicEvent);
                            // Dictionary.Add throws if the same event id appears twice.
                            eventMap.Add(eventId, topicEvent);
                            topicEvent.Flags &= ~DataItemFlags.LazyLoad;
                        }
                    }
                }

                // load event items
                Dictionary<Guid, TopicEventItem> itemMap = new Dictionary<Guid, TopicEventItem>();
                // The join to TopicEvents filters items by the topic and by the same date clause
                // as the events. As a result, items come back only for events that the previous
                // query loaded.
                sql = @"
           SELECT
               tei.TopicEventItemId,
               tei.TopicEventItemDescriptorId,
               tei.TopicEventId,
               tei.Name,
               tei.Description,
               tei.GroupKey,
               tei.SourceMessageId,
               tei.ItemDate
           FROM
               TopicEventItems AS tei
           INNER JOIN
               TopicEvents AS te
           ON
               tei.TopicEventId = te.TopicEventId
           WHERE
               te.TopicId = @topicId";

                if (sqlUpcomingTopicEvents != null)
                {
                    // The "te." prefix applies the date clause to the joined events table, not to
                    // the items.
                    sql += " AND " + sqlUpcomingTopicEvents.Replace(prefix, "te.");
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                {
                    AddParam(cmd, "topicId", topic.DataId);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid itemId = reader.GetGuid(0);
                            Guid descId = reader.GetGuid(1);
                            Guid eventId = reader.GetGuid(2);
                            string name = reader.GetString(3);
                            string description = reader.GetString(4);
                            string groupKey = reader.GetString(5);
                            Guid sourceMessageId = reader.GetGuid(6);
                            DateTime itemDate = reader.GetDateTime(7);

                            // A confirmation's item is stored under each event of its group with
                            // one id; those events share the item read first.
                            TopicEventItem sharedItem = null;
                            if (itemMap.TryGetValue(itemId, out sharedItem))
                            {
                                // The indexer throws KeyNotFoundException if the event was not
                                // loaded. The later row's name, descriptor and dates are ignored,
                                // because the item built from the first row is reused.
                                eventMap[eventId].Items.Add(sharedItem);
                                continue;
                            }

                            // Reached only for the first row carrying this item id.
                            ITopicEventItemDescriptor itemDescriptor =
                                repository.TopicEventItemDescriptors.GetById(
                                    Utility.IdToString(descId));

                            TopicEventItem eventItem =
                                new TopicEventItem(itemDescriptor, name, description);
                            eventItem.GroupKey = groupKey;
                            eventItem.SourceMessageId = sourceMessageId;
                            eventItem.Date = itemDate;
                            InitializeDataItem(eventItem, itemId);

                            TopicEvent owningEvent = null;
                            // The owning event must already be in eventMap from the events query;
                            // otherwise the method throws.
                            if (!eventMap.TryGetValue(eventId, out owningEvent))
                            {
                                throw new InvalidOperationException();
                            }
                            owningEvent.Items.Add(eventItem);

                            // Registering the item lets later rows with the same id share it, and
                            // lets the field value query find the item as the owner.
                            itemMap.Add(itemId, eventItem);
                            eventItem.Flags &= ~DataItemFlags.LazyLoad;
                        }
                    }
                }

                // load field values
                sql = @"
            SELECT
                v.TopicEventItemFieldValueId,
                v.TopicEventItemFieldDescriptorId,
                v.TopicEventItemId,
                v.FieldValue,
                v.FieldValueSize,
                v.FieldValueData
            FROM
                TopicEventItemFieldValues AS v
            INNER JOIN
                TopicEventItems as tei
            ON
                v.TopicEventItemId = tei.TopicEventItemId
            INNER JOIN
                TopicEvents AS te
            ON
                tei.TopicEventId = te.TopicEventId
            WHERE
                te.TopicId = @topicId";

                // Same date clause as the items query, aimed at the events alias through "te.".
                if (sqlUpcomingTopicEvents != null)
                {
                    sql += " AND " + sqlUpcomingTopicEvents.Replace(prefix, "te.");
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                {
                    AddParam(cmd, "topicId", topic.DataId);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid valueId = reader.GetGuid(0);
                            Guid descId = reader.GetGuid(1);
                            Guid ownerId = reader.GetGuid(2);
                            string value = null;

                            // The text column FieldValue takes precedence. When it is NULL, the
                            // value comes from the FieldValueData blob, whose length is in
                            // FieldValueSize, and a size of 0 gives an empty string. For example,
                            // FieldValue NULL with size 0 yields "", so value is never left null.
                            if (!reader.IsDBNull(3))
                            {
                                value = reader.GetString(3);
                            }
                            else
                            {
                                int valueSize = reader.GetInt32(4);
                                if (valueSize > 0)
                                {
                                    byte[] valueData = new byte[valueSize];
                                    long numBytes = reader.GetBytes(5, 0, valueData, 0, valueSize);
                                    value = Utility.StringFromBytes(valueData);
                                }
                                else
                                {
                                    value = String.Empty;
                                }
                            }

                            ITopicEventItemFieldDescriptor targetDescriptor =
                                repository.TopicEventItemFieldDescriptors.GetById(
                                    Utility.IdToString(descId));

                            TopicEventItem targetItem = null;
                            // Each value's owning item must have been registered by the items
                            // query; a missing owner throws.
                            if (!itemMap.TryGetValue(ownerId, out targetItem))
                            {
                                throw new InvalidOperationException();
                            }
                            // a shared item's values come once for each event that holds it
                            if (targetItem.FieldValues[targetDescriptor] != null)
                            {
                                // Once an item holds a value for this descriptor, later rows for
                                // the same descriptor are skipped, so the first row read wins.
                                continue;
                            }

                            TopicEventItemField field =
                                new TopicEventItemField(targetDescriptor);
                            field.Value = value;
                            InitializeDataItem(field, valueId);
                            targetItem.FieldValues.Add(field);
                        }
                    }
                }

                // Clears the topic's LazyLoad flag after its events, items and field values have
                // been loaded.
                topic.Flags &= ~DataItemFlags.LazyLoad;
            }
        }

        /// <summary>
        /// Loads events and document events for a batch of topics with one query each, rather than
        /// one set of queries per topic. Events are added marked LazyLoad, and their items and
        /// field values are not read here. At the end, every topic in the collection has its flags
        /// cleared, including topics that were skipped.
        /// </summary>
        private void RefreshTopicsImpl(
            ITopicCollection topics,
            IDataFilter filter,
            IPersistenceTransaction transaction,
            bool searching)
        {
            IContentMetaDataRepository repository = repository_;

            // remember the ids of the events already loaded
            List<Guid> eventIds  = new List<Guid>();
            // Together with eventIds, holds the ids of children the topics already have, so the
            // queries return only missing rows.
            List<Guid> documentEventIds = new List<Guid>();

            // extract the search, if any
            RelativeDateRangeSearchConditionData searchData = null;
            ISearchFilter searchFilter = filter as ISearchFilter;
            bool searchByStartDate = true;
            if (searchFilter != null)
            {
                IDictionary<string, object> attributes = searchFilter.Attributes;
                object temp = null;
                if (attributes.TryGetValue("SearchByStartDate", out temp))
                {
                    searchByStartDate = (bool) temp;
                }
            }

            if (searchFilter != null)
            {
                Search search = searchFilter.Search as Search;
                if (search != null)
                {
                    ISearchCondition searchCondition = search.Template.Conditions[0];

                    ISearchConditionData conditionData = null;
                    if (search.Data.TryGetValue(searchCondition, out conditionData))
                    {
                        RelativeDateRangeSearchConditionData relDateRangeSearchData = (RelativeDateRangeSearchConditionData) conditionData;
                        if (relDateRangeSearchData.Options.Type != MatchType.Invalid)
                        {
                            searchData = relDateRangeSearchData;
                        }
                    }
                }
            }

            // load the topics
            Dictionary<Guid, RichTopic> topicMap = new Dictionary<Guid, RichTopic>();
            // Every entry must be a Topic, or the cast throws. When searching is false, new topics
            // are rejected, and topics whose flags are set but lack LazyLoad count as already
            // loaded and are skipped. For example, flags of None or any value containing LazyLoad
            // are loaded, while any other non-None value is skipped. When searching is true, every
            // topic passes this step.
            foreach (ITopic topicRaw in topics)
            {
                Topic topic = (Topic) topicRaw;

                Utility.EnsureNotNull(topic, "topic");

                if (!searching)
                {
                    if (topic.IsNew)
                    {
                        throw new InvalidOperationException();
                    }

                    if ((topic.Flags & DataItemFlags.LazyLoad) == 0 &&
                        topic.Flags != DataItemFlags.None)
                    {
                        continue;
                    }
                }

                RichTopic richTopic = topic as RichTopic;
                // Only RichTopic instances hold events, so other topics are left out of the
                // queries but still have their flags cleared at the end.
                if (richTopic == null)
                {
                    continue;
                }

                // Throws if the collection holds two topics with the same id.
                topicMap.Add(topic.DataId, richTopic);

                foreach (ITopicEvent topicEvent in richTopic.Events)
                {
                    eventIds.Add(topicEvent.DataId);
                }

                foreach (ITopicDocumentEvent documentEvent in richTopic.DocumentEvents)
                {
                    documentEventIds.Add(documentEvent.DataId);
                }
            }

            // With no qualifying topic, no query runs, but the flag-clearing loop below still
            // covers every topic.
            if (topicMap.Count > 0)
            {
                string ids = BuildList<Guid, RichTopic>(topicMap.Keys, true).ToString();
                string upcomingTopicEventIds = BuildList(eventIds, true).ToString();
                string documentEventIds1 = BuildList(documentEventIds, true).ToString();

                string sqlUpcomingTopicEvents = null;
                string sqlDocumentEvents = null;

                // note: sql injection is not possible here because we
                // are using a secure SearchCondition object which has
                // an internally defined set of fields
                if (searchData != null)
                {
                    // No prefix trick is needed here, because each query reads a single table, so
                    // the column is qualified directly.
                    string dateField = (searchByStartDate ? "StartDate" : "EndDate");
                    sqlUpcomingTopicEvents = GetDateSearchSQL(
                        String.Format("TopicEvents.{0}", dateField),
                        searchData);

                    sqlDocumentEvents = GetDateSearchSQL(
                        "TopicDocumentEvents.EventDate",
                        searchData);
                }


                // load upcoming topic events
                StringBuilder sql = new StringBuilder();
                sql.Append("SELECT\n");
                sql.Append("    TopicEventId,\n");
                sql.Append("    TopicEventDescriptorId,\n");
                sql.Append("    TopicId,\n");
                sql.Append("    Name,\n");
                sql.Append("    Description,\n");
                sql.Append("    GroupKey,\n");
                sql.Append("    StartDate,\n");
                sql.Append("    EndDate,\n");
                sql.Append("    MessageState,\n");
                sql.Append("    SourceMessageId,\n");
                sql.Append("    EventFlags\n");
                sql.Append("FROM\n");
                sql.Append("    TopicEvents\n");
                sql.Append("WHERE\n");
                sql.AppendFormat("    TopicId IN ({0})\n", ids);
                // The exclusion is added only when the topics already hold events, so a first load
                // returns every event of the listed topics.
                if (eventIds.Count > 0)
                {
                    sql.Append("AND\n");
                    sql.AppendFormat("    TopicEventId NOT IN ({0})\n", upcomingTopicEventIds);
                }

                // The check for a ';' in the generated clause runs only in debug builds.
                Debug.Assert(sqlUpcomingTopicEvents == null ||
                             sqlUpcomingTopicEvents.IndexOf(";") == -1);
                if (sqlUpcomingTopicEvents != null)
                {
                    sql.Append("AND\n");
                    sql.AppendFormat("    {0}\n", sqlUpcomingTopicEvents);
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid eventId = reader.GetGuid(0);
                        Guid descId = reader.GetGuid(1);
                        // Column 2 is TopicId; it selects the owning topic in topicMap.
                        Guid groupId = reader.GetGuid(2);
                        string name = reader.GetString(3);
                        string description = reader.GetString(4);
                        string groupKey = reader.GetString(5);
                        DateTime start = reader.GetDateTime(6);
                        DateTime end = reader.GetDateTime(7);
                        MessageState state = (MessageState) reader.GetInt32(8);
                        Guid sourceMessageId = reader.IsDBNull(9) ? Guid.Empty : reader.GetGuid(9);
                        TopicEventFlags flags = (TopicEventFlags) reader.GetInt32(10);

                        TopicEvent topicEvent =
                            new TopicEvent(flags, name, description, groupKey);
                        topicEvent.Period = new Period(start, end);
                        topicEvent.MessageState = state;
                        topicEvent.SourceMessageId = sourceMessageId;
                        InitializeDataItem(topicEvent, eventId);
                        // Unlike the single-topic path, events loaded here keep LazyLoad set,
                        // because their items and field values are not read by this method.
                        topicEvent.Flags |= DataItemFlags.LazyLoad;

                        RichTopic topic = null;
                        // The IN clause limits rows to topics in topicMap, and any other owner
                        // throws.
                        if (!topicMap.TryGetValue(groupId, out topic))
                        {
                            throw new InvalidOperationException();
                        }

                        ITopicEventDescriptor targetDescriptor =
                            repository.TopicEventDescriptors.GetById(Utility.IdToString(descId));
                        topicEvent.Descriptor = targetDescriptor;

                        topic.Events.Add(topicEvent);
                    }
                }

                // load document events
                sql = new StringBuilder();
                sql.Append("SELECT\n");
                sql.Append("    TopicDocumentEventId,\n");
                sql.Append("    TopicId,\n");
                sql.Append("    Name,\n");
                sql.Append("    Description,\n");
                sql.Append("    FilePath,\n");
                sql.Append("    EventDate,\n");
                sql.Append("    DocumentKind\n");
                sql.Append("FROM\n");
                sql.Append("    TopicDocumentEvents\n");
                sql.Append("WHERE\n");
                sql.AppendFormat("    TopicId IN ({0})\n", ids);
                // As with events, document events the topics already hold are excluded by id when
                // there are any.
                if (documentEventIds.Count > 0)
                {
                    sql.Append("AND\n");
                    sql.AppendFormat("    TopicDocumentEventId NOT IN ({0})\n", documentEventIds1);
                }

                Debug.Assert(sqlDocumentEvents == null ||
                             sqlDocumentEvents.IndexOf(";") == -1);
                if (sqlDocumentEvents != null)
                {
                    sql.Append("AND\n");
                    sql.AppendFormat("    {0}\n", sqlDocumentEvents);
                }

                using (IDbCommand cmd = BuildDynamicSql(transaction, sql.ToString()))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid eventId = reader.GetGuid(0);
                        Guid topicId = reader.GetGuid(1);
                        string name = reader.GetString(2);
                        string description = reader.GetString(3);
                        string filePath = reader.GetString(4);
                        DateTime date = reader.GetDateTime(5);
                        DocumentKind kind = (DocumentKind) reader.GetInt32(6);

                        TopicDocumentEvent documentEvent =
                            new TopicDocumentEvent(kind, filePath, date, name, description);
                        InitializeDataItem(documentEvent, eventId);

                        RichTopic topic = null;
                        // The owning topic must be one of those placed in topicMap above.
                        if (!topicMap.TryGetValue(topicId, out topic))
                        {
                            throw new InvalidOperationException();
                        }

                        topic.DocumentEvents.Add(documentEvent);
                    }
                }
            }

            // Runs over the whole collection, not just the topics in topicMap. Each topic is
            // passed to ClearItemFlags and then has LazyLoad removed.
            foreach (ITopic topicRaw in topics)
            {
                Topic topic = (Topic) topicRaw;
                ClearItemFlags((IDataItem) topic);
                topic.Flags &= ~DataItemFlags.LazyLoad;
            }
        }

        #endregion
    }
}
