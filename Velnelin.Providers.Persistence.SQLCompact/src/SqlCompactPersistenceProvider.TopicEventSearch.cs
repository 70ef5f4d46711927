/*
 * Finds the topics a search selects and returns copies of them that keep only the events falling
 * inside the search's date window, and merges topics that share a name. SearchTopicEventsImpl
 * reads the time-domain and topic-list conditions from the search, sorts the chosen repository
 * topics into those with events and those without, and filters the events in memory with
 * DateMatches. Topics without events are shallow-copied, marked virtual and handed to
 * RefreshTopicImpl with a filter that carries the same start-or-end date choice. DateIsBetween
 * gives every range test its inclusive end.
 */
#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;

using Velnelin.Core;
using Velnelin.Core.Search;
using Velnelin.Core.Contacts;

#endregion


namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		#region private

		
		/// <summary>
		/// The first topic seen under a name is kept. A later one with the same name has its events
		/// and document events moved onto the kept topic only when both are RichTopic; otherwise it
		/// is dropped. The dictionary key stays the original name, so renaming the kept topic with
		/// the " (merged)" suffix does not stop a third duplicate from being found.
		/// </summary>
		private ITopicCollection MergeTopics(ITopicCollection topics)
		{
			Dictionary<string, ITopic> tmap = new Dictionary<string,ITopic>();
			foreach (ITopic t in Utility.Enumerate(topics))
			{
				ITopic existing = null;
				bool found = tmap.TryGetValue(t.Name, out existing);
				if (found == false)
				{
					tmap.Add(t.Name, t);
				}
				else
				{
					RichTopic t1 = t as RichTopic;
					RichTopic t2 = existing as RichTopic;
					if ( t1 != null && t2 != null )
					{
						foreach (TopicEvent evt in t1.Events)
						{
							(evt.Descriptor as TopicEventDescriptor).Topic = t2;
							t2.Events.Add(evt);
						}
						t2.DocumentEvents.AddRange(t1.DocumentEvents);
						// The check keeps the suffix from being appended again when three or more
						// topics share a name.
						if (t2.Name.EndsWith(" (merged)") == false)
						{
							t2.Name += " (merged)";
						}
					}
				}
			}
			TopicCollection results = new TopicCollection(new ContentCollection());
			results.AddRange(tmap.Values);
			return results;
		}

		ITopicCollection SearchTopicEventsImpl(IUser owner, ISearch search, IPersistenceTransaction transaction)
		{
			ReadOnlyDictionary<IRichTopic, ITopicEventCollection> tmap =
				new ReadOnlyDictionary<IRichTopic, ITopicEventCollection>();
			ReadOnlyDictionary<IRichTopic, ITopicDocumentEventCollection> didmap =
				new ReadOnlyDictionary<IRichTopic, ITopicDocumentEventCollection>();

			RelativeDateRangeSearchConditionData timeDomainData = null;
			IdListSearchConditionData topicsData = null;

			ISearchConditionData foundData = null;

			bool searchByStartDate = true;	// look at the start date by default
			object obj = null;
			// A value stored under this key must be a bool, or the cast throws.
			if (search.Attributes.TryGetValue("SearchByStartDate", out obj))
			{
				searchByStartDate = (bool)obj;
			}

			ISearchConditionCollection conditions = search.Template.Conditions;
			ISearchData data = search.Data;
			foreach (ISearchCondition cond in conditions)
			{
				ISearchField field = cond.Field;
				if (field == TopicEventSearchFields.TimeDomain)
				{
					if (data.TryGetValue(cond, out foundData) && foundData.Options.Type != MatchType.Invalid)
					{
						timeDomainData = (RelativeDateRangeSearchConditionData)foundData;
					}
				}
				else if (field == TopicEventSearchFields.Topics)
				{
					if (data.TryGetValue(cond, out foundData) && foundData.Options.Type != MatchType.Invalid)
					{	// get the selected topics
						topicsData = (IdListSearchConditionData)foundData;
					}
				}
			}

			IContentMetaDataRepository contentRepository = repository_;

			// With no topic condition, a list is built on the template's second condition, so the
			// template needs at least two conditions.
			if (topicsData == null)
			{	// build a topic list and add all topics
				topicsData = new IdListSearchConditionData(conditions[1], new SearchOptions(MatchType.Exact, MatchOptions.None));
			}

			// Add the topics that we are searching for.
			if (topicsData.List.Count == 0)
			{	// nothing was selected, so add all topics.
				// An empty selection means every repository topic flagged InCompass; the ids go
				// into the same list the loop below reads.
				foreach (ITopic t in contentRepository.Topics)
				{
					if ((t.TopicFlags & TopicFlags.InCompass) != 0)
					{
						topicsData.List.Add(Utility.IdToString(t.DataId));
					}
				}
			}

			List<RichTopic> tlist = new List<RichTopic>();
			Dictionary<string, RichTopic> emptyTopics = new Dictionary<string, RichTopic>();
			// Ids must be distinct, because Dictionary.Add throws on a repeated key in tmap,
			// didmap or emptyTopics. Ids that do not resolve to a RichTopic are skipped.
			foreach (string id in topicsData.List)
			{
				RichTopic t = contentRepository.Topics.GetById(id) as RichTopic;
				if (t == null)
				{
					continue;
				}
				if (t.Events.Empty == false)
				{
					tlist.Add(t);
					tmap.Add(t, new TopicEventCollection(new ContentCollection()));
					didmap.Add(t, new TopicDocumentEventCollection());
				}
				else
				{
					emptyTopics.Add(id, t);
				}
			}

			foreach (RichTopic t in tlist)
			{
				ITopicEventCollection tec = null;
				ITopicDocumentEventCollection dec = null;
				if (tmap.TryGetValue(t, out tec) == false)
				{
					Debug.Assert(false);
					continue;
				}
				if (didmap.TryGetValue(t, out dec) == false)
				{
					Debug.Assert(false);
					continue;
				}
				foreach (TopicEvent evt in t.Events)
				{
					bool matches = true;
					if (timeDomainData != null)
					{
						// SearchByStartDate picks which end of the event's period is tested. It
						// defaults to the start.
						DateTime dateToCheck = searchByStartDate ? evt.Period.Start : evt.Period.End;
						matches = DateMatches(dateToCheck, timeDomainData);
					}
					if (matches == false)
					{
						continue;
					}
					tec.Add(evt);
				}
				foreach (TopicDocumentEvent evt in t.DocumentEvents)
				{
					bool matches = true;
					if (timeDomainData != null)
					{
						matches = DateMatches(evt.EventDate, timeDomainData);
					}
					if (matches == false)
					{
						continue;
					}
					dec.Add(evt);
				}
			}

			// now get topics that no events
			SearchFilter sf = new SearchFilter(search);
			// The refresh filter carries the same choice, so topics refreshed from storage are
			// filtered on the same date as the in-memory ones.
			sf.Attributes["SearchByStartDate"] = searchByStartDate;
			TopicCollection topicCopies = CopyTopics(emptyTopics);
			foreach (RichTopic rt in topicCopies)
			{
				// The copies are flagged Virtual and lose New and Dirty, so they are not treated
				// as new or changed data.
				rt.Flags |= DataItemFlags.Virtual;
				rt.Flags &= ~(DataItemFlags.New | DataItemFlags.Dirty);
				RefreshTopicImpl(rt, sf, transaction);
			}

			foreach (RichTopic t in tlist)
			{
				ITopicEventCollection tec = null;
				ITopicDocumentEventCollection dec = null;
				// Every topic in tlist already has entries in both maps, so these fallbacks only
				// yield empty collections.
				if (tmap.TryGetValue(t, out tec) == false)
				{
					tec = new TopicEventCollection(new ContentCollection());
				}
				if (didmap.TryGetValue(t, out dec) == false)
				{
					dec = new TopicDocumentEventCollection();
				}
				// Results are copies, with topics that had no events first and then the filtered
				// ones. The repository topics themselves gain no filtered events.
				RichTopic copy = t.ShallowCopy();
				copy.Events.AddRange(tec);
				copy.DocumentEvents.AddRange(dec);
				topicCopies.Add(copy);
			}
			return topicCopies;
		}

		TopicCollection CopyTopics(Dictionary<string, RichTopic> topics)
		{
			TopicCollection topicCopies = new TopicCollection(new ContentCollection());
			foreach (RichTopic rt in topics.Values)
			{
				topicCopies.Add(rt.ShallowCopy());
			}
			return topicCopies;
		}

		bool DateIsBetween(DateTime test, DateTime date1, DateTime date2)
		{
			// Inclusive at both ends, taking in the whole final second of date2.
			return date1 <= test && test < date2.AddSeconds(1);
		}

		bool DateMatches(DateTime test, RelativeDateRangeSearchConditionData data)
		{
			// The window is symmetric around today. With Weeks and Units 2 it runs from 14 days
			// before to 14 days after. An unlisted unit kind leaves both ends at today.
			DateTime now = DateTime.Today;
			DateTime start = now, end = now;
			switch (data.UnitKind)
			{
				case DateRangeUnitKind.Days:
					start = now.AddDays(-data.Units);
					end = now.AddDays(data.Units);
					break;
				case DateRangeUnitKind.Weeks:
					start = now.AddDays(-7 * data.Units);
					end = now.AddDays(7 * data.Units);
					break;
				case DateRangeUnitKind.Months:
					start = now.AddMonths(-data.Units);
					end = now.AddMonths(data.Units);
					break;
			}
			return DateIsBetween(test, StartOfDay(start), EndOfDay(end));
		}

		bool DateMatches(DateTime test, DateSearchConditionData data)
		{
			DateTime now = DateTime.Today;
			switch (data.Options.Type)
			{
				case MatchType.Exact:
					return DateIsBetween(test, StartOfDay(data.Date1), EndOfDay(data.Date1));
				case MatchType.Less:
					// Less means before midnight starting Date1's day. LessOrEqual and Greater
					// both use the next midnight as the cut.
					return (test < data.Date1.Date);
				case MatchType.LessOrEqual:
					return (test < data.Date1.Date.AddDays(1));
				case MatchType.Greater:
					return (test >= data.Date1.Date.AddDays(1));
				case MatchType.GreaterOrEqual:
					return (test >= data.Date1);
				case MatchType.Between:
					return DateIsBetween(test, StartOfDay(data.Date1), EndOfDay(data.Date2));
				case MatchType.Today:
					return DateIsBetween(test, StartOfDay(now), EndOfDay(now));
				case MatchType.ThisWeek:
					// Sunday has DayOfWeek value 0, so the offset counts days back to Sunday. On a
					// Wednesday (3) the week starts three days earlier.
					DateTime sunday = now;
					DayOfWeek weekday = now.DayOfWeek;
					int offset = (int)weekday;
					if (offset > 0)
					{
						sunday = now.AddDays(-offset);
					}
					return DateIsBetween(test, StartOfDay(sunday), EndOfDay(now));
				case MatchType.ThisMonth:
					return DateIsBetween(test, StartOfMonth(now), EndOfDay(now));
				case MatchType.ThisQuarter:
					// Example: in May, (5 - 1) / 3 + 1 = 2, so the quarter runs from April 1 to
					// the end of June. Day 28 exists in every month, and EndOfMonth widens it.
					int calendarQuarter = (now.Month - 1) / 3 + 1;
					DateTime firstDayOfQuarter = new DateTime(now.Year, 3 * calendarQuarter - 2, 1);
					DateTime lastDayOfQuarter = new DateTime(now.Year, 3 * calendarQuarter, 28);
					return DateIsBetween(test, StartOfMonth(firstDayOfQuarter), EndOfMonth(lastDayOfQuarter));
				case MatchType.ThisYear:
					firstDayOfQuarter = new DateTime(now.Year, 1, 1);
					lastDayOfQuarter = new DateTime(now.Year, 12, 31);
					return DateIsBetween(test, StartOfMonth(firstDayOfQuarter), EndOfMonth(lastDayOfQuarter));
				case MatchType.Yesterday:
					DateTime yesterday = now.Subtract(TimeSpan.FromDays(1));
					return DateIsBetween(test, StartOfDay(yesterday), EndOfDay(yesterday));
				case MatchType.LastWeek:
					sunday = now;
					weekday = now.DayOfWeek;
					offset = (int)weekday;
					if (offset > 0)
					{
						sunday = now.AddDays(-offset);
					}
					// The range runs from the Sunday a week earlier through the end of the Saturday
					// before this week's Sunday, so it covers seven days.
					DateTime sundayOfLastWeek = sunday.AddDays(-7);
					return DateIsBetween(test, StartOfDay(sundayOfLastWeek), EndOfDay(sunday.AddDays(-1)));
				case MatchType.LastMonth:
					int lastMonth = now.Month - 1;
					int lastYear = now.Year;
					// In January the previous month is December of the prior year.
					if (now.Month == 1)
					{
						lastMonth = 12;
						lastYear--;
					}
					DateTime lastMonthDate = new DateTime(lastYear, lastMonth, 1);
					return DateIsBetween(test, StartOfMonth(lastMonthDate), EndOfMonth(lastMonthDate));
				case MatchType.LastQuarter:
					// Shifting back three months lands in the previous quarter. In February that
					// is November of the prior year, giving October through December.
					now = now.AddMonths(-3);
					calendarQuarter = (now.Month - 1) / 3 + 1;
					firstDayOfQuarter = new DateTime(now.Year, 3 * calendarQuarter - 2, 1);
					lastDayOfQuarter = new DateTime(now.Year, 3 * calendarQuarter, 28);
					return DateIsBetween(test, StartOfMonth(firstDayOfQuarter), EndOfMonth(lastDayOfQuarter));
				case MatchType.LastYear:
					firstDayOfQuarter = new DateTime(now.Year - 1, 1, 1);
					lastDayOfQuarter = new DateTime(now.Year - 1, 12, 31);
					return DateIsBetween(test, StartOfMonth(firstDayOfQuarter), EndOfMonth(lastDayOfQuarter));
			}
			// Any match type not listed above ends here.
			throw new UnreachableCodeException();
		}

		private IContact CreateContact(string first, string middle, string last, string fileAs)
		{
			// A new Contact with only the name fields and file-as name set.
			Contact newContact = new Contact();
			IPersonalInfo personalInfo = newContact.PersonalInfo;
			personalInfo.FirstName = first;
			personalInfo.MiddleName = middle;
			personalInfo.LastName = last;
			personalInfo.FileNameAs = fileAs;
			return newContact;
		}

		#endregion

	}

}
