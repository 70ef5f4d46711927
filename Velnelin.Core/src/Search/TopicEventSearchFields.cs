/*
 * Shared, named search-field definitions for topic events. All lists Topics and TimeDomain in that
 * order; DateReceived is reached only through its own field.
 */
namespace Velnelin.Core.Search
{
    public static class TopicEventSearchFields
    {
        public static readonly ISearchField DateReceived = new DateSearchField("DateReceived");
        public static readonly ISearchField Topics = new IdListSearchField("Topics");
        public static readonly ISearchField TimeDomain = new RelativeDateRangeSearchField("TimeDomain");

        public static readonly ISearchField[] All = new ISearchField[] { Topics, TimeDomain };
    }
}
