/*
 * Holds how a parse turns its variables into topic events: the variable whose values count the
 * events, the formats of the event's name, description, group key, start and end, and the formats
 * the start and end dates are parsed with. The "event_info" command fills it in.
 */
namespace Velnelin.Core.TextParsing
{
  public sealed class TopicEventParseInfo : ITopicEventParseInfo
  {
    public TopicEventParseInfo() {
      dateParseFormats_ = new string[0];
    }

    #region ITopicEventParseInfo Members

    public string EventCountVariableName {
      get { return eventCountVariableName_; }
      set { eventCountVariableName_ = value; }
    }

    public string NameFormat {
      get { return nameFormat_; }
      set { nameFormat_ = value; }
    }

    public string DescriptionFormat {
      get { return descriptionFormat_; }
      set { descriptionFormat_ = value; }
    }

    public string GroupKeyFormat {
      get { return groupKeyFormat_; }
      set { groupKeyFormat_ = value; }
    }

    public string StartFormat {
      get { return startFormat_; }
      set { startFormat_ = value; }
    }

    public string EndFormat {
      get { return endFormat_; }
      set { endFormat_ = value; }
    }

    public string[] DateParseFormats {
      get { return dateParseFormats_; }
      set { dateParseFormats_ = value; }
    }

    #endregion

    string eventCountVariableName_;
    string nameFormat_;
    string descriptionFormat_;
    string groupKeyFormat_;
    string startFormat_;
    string endFormat_;
    string[] dateParseFormats_;
  }
}
