/*
 * Turns text-parse results stored in the rule context into topic events, one event with one item
 * per parsed entry, and marks the source message as categorized. OnExecute reads the results under
 * ParseResultsKey and resolves the item descriptor by TopicEventItemDescriptorId. For each index
 * it builds names, descriptions, group key, dates and item fields by expanding "$(variable)"
 * placeholders with that index's captured value. The metadata repository, message provider and
 * culture are fetched on first use and cached in fields. Serialize writes the two keys in a fixed
 * order, and Deserialize reads them back by position.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using Velnelin.Core.TextParsing;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
   /// <summary>
   /// This rule action will take the results of a text parse and 
   /// turn those retults into topic events.
   /// </summary>
   /// 
   public sealed class MessageActionGenerateTopicEvents
      : MessageActionBase
   {
      #region Instance Constructors and Initialization

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateTopicEvents class.
      /// </summary>
      public MessageActionGenerateTopicEvents()
         : base(new Guid("fcbace0c-9b5d-49a4-b00e-a9c672af6060"),
         "MessageActionGenerateTopicEvents",
         "generates | topic events |")
      {
         // Default key under which OnExecute looks up the parse results in context.State; this
         // constructor leaves the descriptor id unset.
         ParseResultsKey = "ParseKey";
      }

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateTopicEvents class.
      /// </summary>
      public MessageActionGenerateTopicEvents(string parseResultsKey)
         : this()
      {
         ParseResultsKey = parseResultsKey;
      }

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateTopicEvents class.
      /// </summary>
      public MessageActionGenerateTopicEvents(string parseResultsKey, string topicEventItemDescriptorId)
         : this(parseResultsKey)
      {
         TopicEventItemDescriptorId = topicEventItemDescriptorId;
      }

      /// <summary>
      /// Initializes a new instance of the MessageActionGenerateTopicEvents class.
      /// </summary>
      public MessageActionGenerateTopicEvents(string parseResultsKey, Guid topicEventItemDescriptorId)
         : this(parseResultsKey, Utility.IdToString(topicEventItemDescriptorId))
      {
      }

      #endregion

      #region Overrides

      /// <summary>
      /// Builds the instance with the default constructor, so it carries the "ParseKey" default and
      /// no descriptor id, not this instance's settings.
      /// </summary>
      protected override IRuleAction CreateConcretePrototype()
      {
         return new MessageActionGenerateTopicEvents();
      }

      #endregion


      #region Properties

      public string ParseResultsKey
      {
         get
         {
            return parseResultsKey_;
         }

         set
         {
            Utility.EnsureNotNull(value, "parseResultsKey");
            parseResultsKey_ = value;
         }
      }

      public string TopicEventItemDescriptorId
      {
         get
         {
            return topicEventItemDescriptorId_;
         }

         set
         {
            Utility.EnsureNotNull(value, "topicEventItemDescriptorId");
            topicEventItemDescriptorId_ = value;
         }
      }


      protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
      {
         // The content must be an IMessage. The cast to the concrete Message class below further
         // requires that class, in order to reach HasAttachments.
         Utility.EnsureConvertible<IMessage>(content, "content");
         IMessage message = content as IMessage;

         // Every event built below gets these flags: always SystemGenerated, plus HasAttachments
         // when the message has attachments.
         TopicEventFlags kind = TopicEventFlags.SystemGenerated;

         //
         // calculate the event attributes
         if (((Message)message).HasAttachments)
         {
            kind |= TopicEventFlags.HasAttachments;
         }

         // The parse results must already be in context.State under exactly this key when the
         // action runs.
         ITextParseResults results = context.State.Get<ITextParseResults>(parseResultsKey_);

         IContentMetaDataRepository mdr = this.MetaData;
         // The event descriptor is taken from the item descriptor, so the event and its item
         // always use matching descriptors.
         ITopicEventItemDescriptor ied = mdr.TopicEventItemDescriptors.GetById(topicEventItemDescriptorId_);
         ITopicEventDescriptor ed = ied.EventDescriptor;

         int eventCount = GetEventCount(results);

         for (int i = 0; i < eventCount; ++i)
         {
            string eventName = GetEventName(results, i);
            string eventDescription = GetEventDescription(results, i);
            string eventGroupKey = GetGroupKey(results, i);
            DateTime start = GetEventStartDate(results, i);
            DateTime end = GetEventEndDate(results, i);

            string itemName = GetItemName(results, i);
            string itemDescription = GetItemDescription(results, i);

            // Every item is dated with the message's received time, not with the parsed event
            // dates.
            DateTime itemDate = message.DateReceived;

            TopicEvent temp = new TopicEvent(kind, eventName, eventDescription, eventGroupKey);
            temp.Descriptor = ed;
            temp.Period = new Period(start, end);

            // Each event gets exactly one item. The item shares the event's group key and points
            // back to the message through SourceMessageId.
            TopicEventItem tei = new TopicEventItem(ied, itemName, itemDescription);
            tei.GroupKey = eventGroupKey;
            tei.Date = itemDate;
            tei.SourceMessageId = message.DataId;

            //
            // add item fields
            AddItemFields(tei, results, i);

            temp.Items.Add(tei);

            ((IContentProcessorContext)context).Add(temp);

            // Flagging and saving happen inside the loop, once per event. A message is therefore
            // marked Categorized and saved only when at least one event is produced; with a count
            // of zero it is left untouched.
            message.MessageFlags |= MessageFlags.Categorized;
            message.DirtyFlags |= MessageDirtyFlags.MessageFlags;
            ((ITypedDataProvider<IMessage, IMessageCollection>)MessageProvider).Save(message);
         }
      }

      #endregion

      #region Private Helper Methods

      /// <summary>
      /// Fetched from the plugin context on first use and cached; the Save call in OnExecute casts
      /// it to the typed provider interface.
      /// </summary>
      private IMessageDataProvider MessageProvider
      {
         get
         {
            if (null == messageProvider_)
            {
               messageProvider_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
            }
            return messageProvider_;
         }
      }

      /// <summary>
      /// The event count is the number of values captured for the variable named by
      /// EventCountVariableName, so three captured values give three events. A missing variable
      /// gives zero, and OnExecute then creates nothing.
      /// </summary>
      private int GetEventCount(ITextParseResults results)
      {
         IList<string> temp = null;
         if (results.VariableValues.TryGetValue(results.EventInfo.EventCountVariableName, out temp))
         {
            return temp.Count;
         }
         return 0;
      }

      private string GetEventName(ITextParseResults results, int index)
      {
         // An empty name format ('' in the rule: from the previous event) leaves the name unset,
         // which makes the event a confirmation of the stored events of its group.
         if (results.EventInfo.NameFormat.Length == 0)
         {
            return null;
         }
         return GenerateValue(results.EventInfo.NameFormat, results.VariableValues, index);
      }

      private string GetEventDescription(ITextParseResults results, int index)
      {
         return GenerateValue(results.EventInfo.DescriptionFormat, results.VariableValues, index);
      }

      private string GetGroupKey(ITextParseResults results, int index)
      {
         return GenerateValue(results.EventInfo.GroupKeyFormat, results.VariableValues, index);
      }

      /// <summary>
      /// Start and end are produced the same way: the format is expanded for this index, then
      /// parsed with the rule's DateParseFormats. Text that can't be parsed comes back as
      /// DateTime.MinValue.
      /// </summary>
      private DateTime GetEventStartDate(ITextParseResults results, int index)
      {
         string raw = GetEventStartDateRaw(results, index);
         return ParseDate(raw, results.EventInfo.DateParseFormats);
      }

      private DateTime GetEventEndDate(ITextParseResults results, int index)
      {
         string raw = GetEventEndDateRaw(results, index);
         return ParseDate(raw, results.EventInfo.DateParseFormats);
      }


      private string GetEventStartDateRaw(ITextParseResults results, int index)
      {
         return GenerateValue(results.EventInfo.StartFormat, results.VariableValues, index);
      }

      private string GetEventEndDateRaw(ITextParseResults results, int index)
      {
         return GenerateValue(results.EventInfo.EndFormat, results.VariableValues, index);
      }

      /// <summary>
      /// Parsing from this entry point always allows the year-appending fallback.
      /// </summary>
      private DateTime ParseDate(string rawDate, string[] parseFormats)
      {
         return ParseDate(rawDate, parseFormats, true);
      }

      /// <summary>
      /// This function is needed because date time does not allow us access thru
      /// the public interface to make the year optional. For this reason if we
      /// don't match any of the date formats given, a year is appended to the date
      /// and to the formats, walking backwards from the previous year for up to
      /// ten years.
      /// </summary>
      private DateTime ParseDate(string rawDate, string[] parseFormats, bool yearCanBeMissing)
      {
         // An en-US culture is built once and kept in ci_, so month and day names parse the same
         // whatever the machine's culture.
         if (null == ci_)
         {
            ci_ = new CultureInfo("en-US");
         }

         CultureInfo ci = ci_;
         DateTimeStyles styles = DateTimeStyles.None;

         DateTime date;
         if (DateTime.TryParseExact(rawDate, parseFormats, ci, styles, out date))
         {
            return date;
         }
         else if (yearCanBeMissing)
         {
            // Each format gets " yyyy" appended to match the " {year}" appended to the raw text
            // below; for example, "MMM d" becomes "MMM d yyyy".
            string[] newFormats = new string[parseFormats.Length];
            for (int i = 0; i < parseFormats.Length; ++i)
            {
               newFormats[i] = string.Format("{0} yyyy", parseFormats[i]);
            }
            // Tries ten years, starting with the one before the current year, so if the current
            // year is Y it tries Y-1, Y-2, ..., Y-10 and returns the first that parses.
            int count = 10;
            int year = DateTime.Now.Year - 1;
            while (count-- > 0)
            {
               string temp = string.Format("{0} {1}", rawDate, year);
               if (DateTime.TryParseExact(temp, newFormats, ci, styles, out date))
               {
                  return date;
               }
               year--;
            }
         }

         // No format matched in any tried year. The caller gets DateTime.MinValue instead of an
         // exception, and that value ends up in the event's Period.
         return DateTime.MinValue;
      }

      private string GetItemName(ITextParseResults results, int index)
      {
         return GenerateValue(results.ItemInfo.NameFormat, results.VariableValues, index);
      }

      private string GetItemDescription(ITextParseResults results, int index)
      {
         return GenerateValue(results.ItemInfo.DescriptionFormat, results.VariableValues, index);
      }

      /// <summary>
      /// Only fields the item descriptor knows by name are filled. A field whose format refers to a
      /// variable that is missing, or has no value at this index, is skipped entirely instead of
      /// being stored with blanks.
      /// </summary>
      private void AddItemFields(TopicEventItem item, ITextParseResults parseResults, int index)
      {
         ITopicEventItemDescriptor ied = item.Descriptor;

         ITopicEventItemFieldDescriptor ifd;
         foreach (ITopicEventItemFieldParseInfo info in parseResults.ItemInfo.FieldFormats)
         {
            ifd = ied.FieldDescriptors[info.FieldName];
            if (null != ifd)
            {
               bool hasValue = false;
               string value = GenerateValue(info.Format, parseResults.VariableValues, index, out hasValue);
               if (hasValue)
               {
                  item.FieldValues[ifd] = value;
               }
            }
         }
      }

      private string GenerateValue(string format, IDictionary<string, IList<string>> values, int index)
      {
         bool temp = false;
         return GenerateValue(format, values, index, out temp);
      }

      /// <summary>
      /// Copies the format, replacing each "$(name)" with values[name][index]; hasValue stays true
      /// only if every placeholder resolved. For example, "$(a)-$(b)" with a = ["x0","x1"], b =
      /// ["y0"] and index 1 gives "x1-" with hasValue false, because b has no second value.
      /// </summary>
      private string GenerateValue(string format, IDictionary<string, IList<string>> values, int index, out bool hasValue)
      {
         hasValue = true;
         StringBuilder sb = new StringBuilder();
         int foundFormatStart = 0;
         int foundFormatEnd = 0;
         while (true)
         {
            //
            // try and find the start of the format specifier
            foundFormatStart = format.IndexOf("$(", foundFormatEnd);

            //
            // at this point if -1 we didn't find any more, so return what we have
            if (-1 == foundFormatStart)
            {
               // No further "$(" was found, so the text after the last placeholder is appended if
               // any remains.
               if (foundFormatEnd >= format.Length)
               {
                  break;
               }
               else
               {
                  sb.Append(format.Substring(foundFormatEnd));
                  break;
               }
            }

            // 
            // if we didn't find the end, the rest of the string is not a format string so just append it
            int closing = format.IndexOf(")", foundFormatStart + 2);
            // An opening "$(" with no later ")" is not a placeholder. Everything from the end of
            // the last placeholder, including that "$(", is copied as literal text.
            if (-1 == closing)
            {
               if (foundFormatEnd >= format.Length)
               {
                  break;
               }
               else
               {
                  sb.Append(format.Substring(foundFormatEnd));
                  break;
               }
            }


            // append anything we've found so far
            sb.Append(format.Substring(foundFormatEnd, foundFormatStart - foundFormatEnd));

            //
            // collect the name of the format specifier we just found
            string name = format.Substring(foundFormatStart + 2, closing - foundFormatStart - 2);

            //
            // retrieve the name's associated entry, default "" to fail safe
            string temp = string.Empty;
            IList<string> tempList = null;
            // The name runs up to the first ")" after "$(", so "$(a)b)" uses "a" and copies "b)"
            // literally. An unknown name, or a list shorter than index + 1, substitutes an empty
            // string and clears hasValue.
            if (values.TryGetValue(name, out tempList))
            {
               if (tempList.Count > index)
               {
                  temp = tempList[index];
               }
               else
               {
                  hasValue = false;
               }
            }
            else
            {
               hasValue = false;
            }

            // finally append whatever it was, an empty string or an actual match
            sb.Append(temp);

            //
            // update the search point
            foundFormatEnd = closing + 1;
         }

         return sb.ToString();
      }

      #endregion

      #region IDataItemState overrides

      /// <summary>
      /// Reads the values by position in the layout Serialize writes: index 0 holds the results key
      /// and index 1 the descriptor id. Each is a property whose first value is the string.
      /// </summary>
      public override void Deserialize(IProperty state)
      {
         ParseResultsKey = (string)(state.Values[0] as IProperty).Values[0];
         TopicEventItemDescriptorId = (string)(state.Values[1] as IProperty).Values[0];
      }

      public override void Serialize(IProperty state)
      {
         // Null keys are written as empty strings, so a round trip turns a null descriptor id into
         // an empty one.
         state.Values.Add(new Property("results-key", (parseResultsKey_ == null) ? string.Empty : parseResultsKey_));
         state.Values.Add(new Property("topic-event-item-descriptor-name", (topicEventItemDescriptorId_ == null) ? string.Empty : topicEventItemDescriptorId_));
      }

      #endregion

      /// <summary>
      /// Resolved from the configuration manager's plugin context on first access and cached for
      /// later executions.
      /// </summary>
      private IContentMetaDataRepository MetaData
      {
         get
         {
            if (null == metaData_)
            {
               IConfigurationManager cfgMgr = ConfigurationManager.Instance;
               IPluginContext pluginCtx = cfgMgr.PluginContext;
               metaData_ = pluginCtx.GetPlugin<IContentMetaDataRepository>();
            }
            return metaData_;
         }
      }

      private IMessageDataProvider messageProvider_;
      private IContentMetaDataRepository metaData_;
      private CultureInfo ci_;

      private string parseResultsKey_;
      private string topicEventItemDescriptorId_;
   }
}
