/*
 * Defines a saved message search, the fixed set of message fields a search can test, a collection
 * of searches, and the condition data for a field that holds a list of ids. A Search starts with
 * both its core and data parts marked dirty. Any change to its name or flags marks the core part
 * dirty again, and the DirtyFlags setter keeps the inherited Dirty state in step.
 * IdListSearchConditionData keeps its ids as a string list in Value1 and can read or write them as
 * one comma-separated string.
 */
using System;
using System.Collections.Generic;


namespace Velnelin.Core
{
    namespace Search
    {
        /// <summary>
        /// A search shown as a virtual search folder. Its id is the inherited DataId, and it needs
        /// a template and a display name, neither of which may be null.
        /// </summary>
        public sealed class Search : DataItem, ISearch
        {
            private bool isSystem_;
            /// <summary>
            /// Which parts of the search need saving. It is always written through DirtyFlags so
            /// that Dirty follows it.
            /// </summary>
            private SearchDirtyFlags dirtyFlags_;
            private string displayName_;
            private ISearchTemplate template_;
            private SearchData searchData_;
            private bool save_;
            private IDictionary<string, object> attributes_;
            private object tag_;
            private SearchFlags flags_;
            public Search(ISearchTemplate template, string displayName) : this(Utility.NewId(), template, displayName)
            {
            }
            public Search(Guid id, ISearchTemplate template, string displayName) : this(id, template, displayName, false)
            {
            }
            /// <summary>
            /// Full constructor; the shorter ones pass a new id and false for isSystem. The search
            /// is new, so both Core and Data are marked dirty and Dirty is true from the start.
            /// </summary>
            public Search(Guid id, ISearchTemplate template, string displayName, bool isSystem) : base(DataItemKind.VirtualSearchFolder)
            {
                Utility.EnsureNotNull(template, "template");
                Utility.EnsureNotNull(displayName, "displayName");
                DataId = id;
                template_ = template;
                displayName_ = displayName;
                searchData_ = new SearchData();
                DirtyFlags = (SearchDirtyFlags.Core | SearchDirtyFlags.Data);
                isSystem_ = isSystem;
            }
            public bool IsSystem
            {
                get
                {
                    return isSystem_;
                }
                set
                {
                    isSystem_ = value;
                }
            }
            public Guid Id
            {
                get
                {
                    return DataId;
                }
            }
            /// <summary>
            /// Dirty is true whenever any flag is set; assigning SearchDirtyFlags.None makes it
            /// false.
            /// </summary>
            public SearchDirtyFlags DirtyFlags
            {
                get
                {
                    return dirtyFlags_;
                }
                set
                {
                    dirtyFlags_ = value;
                    Dirty = (dirtyFlags_ != SearchDirtyFlags.None);
                }
            }
            public SearchFlags SearchFlags
            {
                get
                {
                    return flags_;
                }
                // Assigning adds the given flags to those already held, so no assignment removes a
                // flag; each assignment also marks the core part dirty.
                set
                {
                    flags_ |= value;
                    DirtyFlags |= SearchDirtyFlags.Core;
                }
            }
            public string DisplayName
            {
                get
                {
                    return displayName_;
                }
                set
                {
                    Utility.EnsureNotNull(value, "displayName");
                    displayName_ = value;
                    DirtyFlags |= SearchDirtyFlags.Core;
                }
            }
            public ISearchTemplate Template
            {
                get
                {
                    return template_;
                }
            }
            public ISearchData Data
            {
                get
                {
                    return searchData_;
                }
            }
            public bool Save
            {
                get
                {
                    return save_;
                }
                set
                {
                    save_ = value;
                }
            }
            /// <summary>
            /// Created on first read with room for one entry, so searches that never use attributes
            /// allocate no dictionary.
            /// </summary>
            public IDictionary<string, object> Attributes
            {
                get
                {
                    if (attributes_ == null)
                    {
                        attributes_ = new Dictionary<string, object>(1);
                    }
                    return attributes_;
                }
            }
            public object Tag
            {
                get
                {
                    return tag_;
                }
                set
                {
                    tag_ = value;
                }
            }
        }
        /// <summary>
        /// Named fields that message searches can test, each with a field type that decides which
        /// kind of condition applies to it.
        /// </summary>
        public static class MessageSearchFields
        {
            public static readonly ISearchField DateSent = new DateSearchField("Sent");
            public static readonly ISearchField DateReceived = new DateSearchField("Received");
            public static readonly ISearchField AggregateSender = new StringSearchField("AggregateSender");
            public static readonly ISearchField AggregateRecipients = new StringSearchField("AggregateRecipients");
            public static readonly ISearchField AggregateText = new StringSearchField("AggregateText");
            public static readonly ISearchField Subject = new StringSearchField("Subject");
            public static readonly ISearchField HasAttachments = new BooleanSearchField("HasAttachments");
            public static readonly ISearchField AttachmentSize = new NumericSearchField("AttachmentSize");
            public static readonly ISearchField Folders = new IdListSearchField("Folders");
            public static readonly ISearchField IsUnread = new BooleanSearchField("IsUnread");
            public static readonly ISearchField InResponseTo = new StringSearchField("InResponseTo");

            public static readonly ISearchField Color = new ColorSearchField("Color");
            /// <summary>
            /// The fields offered together; Folders and IsUnread are defined above but are not part
            /// of this array.
            /// </summary>
            public static readonly ISearchField[] All = new ISearchField[] {
			AggregateText,
			DateSent,
			DateReceived,
			AggregateSender,
			AggregateRecipients,
			Subject,
			HasAttachments,
			AttachmentSize,
			InResponseTo,
                Color
		};
        }
        public sealed class SearchCollection : TypedDataItemCollection<ISearch>, ISearchCollection
        {
            public SearchCollection()
            {
            }
        }
        /// <summary>
        /// Condition data for an IdList field; constructing it for any other field type throws
        /// InvalidOperationException.
        /// </summary>
        public sealed class IdListSearchConditionData : SearchConditionDataBase
        {
            public IdListSearchConditionData(ISearchCondition condition) : base(condition)
            {
                commonInit();
            }
            public IdListSearchConditionData(ISearchCondition condition, ISearchOptions options) : base(condition, options)
            {
                commonInit();
            }
            /// <summary>
            /// Returns the list held in Value1. If Value1 is not a string list, a new empty list
            /// replaces it, so the result is never null.
            /// </summary>
            public IList<string> List
            {
                get
                {
                    IList<string> list = Value1 as IList<string>;
                    if (list == null)
                    {
                        list = new List<string>();
                        Value1 = list;
                    }
                    return list;
                }
            }
            /// <summary>
            /// Joins the ids with commas and no spaces, so ids a and b give "a,b"; an empty list
            /// gives an empty string.
            /// </summary>
            public string AsString
            {
                get
                {
                    IList<string> list = List;
                    System.Text.StringBuilder builder = new System.Text.StringBuilder(list.Count * 41);
                    for (int i = 0; i < list.Count; i++)
                    {
                        builder.Append(list[i]);
                        if (i < (list.Count - 1))
                        {
                            builder.Append(",");
                        }
                    }
                    return builder.ToString();
                }
                // Null empties the list. Otherwise the parsed ids replace those already held.
                // Empty entries from doubled commas are skipped, and an entry wrapped in curly
                // braces loses them, so "{a},{b}" gives "a" and "b".
                set
                {
                    if (value == null)
                    {
                        List.Clear();
                    }
                    else
                    {
                        IList<string> list = List;
                        list.Clear();
                        string[] split = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string s in split)
                        {
                            // remove curly braces
                            if (s.Length >= 2 && s[0] == '{' && s[s.Length - 1] == '}')
                            {
                                list.Add(s.Substring(1, s.Length - 2));
                            }
                            else
                            {
                                list.Add(s);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Runs from both constructors; it checks the field type before starting Value1 as an
            /// empty list.
            /// </summary>
            private void commonInit()
            {
                if (Condition.Field.Type != SearchFieldType.IdList)
                {
                    throw new InvalidOperationException();
                }
                Value1 = new List<string>();
            }
        }
    }
}
