/*
 * Base for search fields: it stores a field's name and value type, and works out from that type
 * which match types a search on the field may use. Subclasses pass only a name and a type to the
 * constructor.
 */
using System;

namespace Velnelin.Core.Search
{
  /// <summary>
  /// Base class for all search fields.
  /// </summary>
  public abstract class SearchFieldBase : ISearchField
  {
    public virtual string Name {
      get {
        return name_;
      }
    }


    public SearchFieldType Type {
      get {
        return type_;
      }
    }

    public MatchType AllowedMatchTypes {
      get {
        // Exact is always allowed, and the switch adds an extra set for strings, numbers and
        // date-times. For example, a Number field yields Exact | NumberAndDates, while Boolean,
        // IdList, RelativeDateRange and Color keep Exact alone.
        MatchType matchTypes = MatchType.Exact;

        switch (type_) {
          case SearchFieldType.String:
            matchTypes |= MatchType.StringsOnly;
            break;

          case SearchFieldType.Number:
            matchTypes |= MatchType.NumberAndDates;
            break;

          case SearchFieldType.DateTime:
            matchTypes |= MatchType.Dates;
            break;

          case SearchFieldType.Boolean:
          case SearchFieldType.IdList:
          case SearchFieldType.RelativeDateRange:
          case SearchFieldType.Color:
            break;

          // A SearchFieldType value not listed above makes the getter throw rather than return a
          // partial set, so a new field type needs its own case here.
          default:
            throw new UnreachableCodeException();
        }

        return matchTypes;
      }
    }

    #region Implementation

    protected SearchFieldBase(string name, SearchFieldType type) {
      Utility.EnsureNotNull(name, "name");

      name_ = name;
      type_ = type;
    }

    private SearchFieldType type_;
    private string name_;

    #endregion
  }
}
