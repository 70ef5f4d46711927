namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the topic event parsing info.
	/// </summary>
	public interface ITopicEventParseInfo
	{
		/// <summary>
		/// Gets or sets a name of the variable that specifies
		/// the number of events to create
		/// </summary>
		string EventCountVariableName { get; set; }

		/// <summary>
		/// Gets or sets the event name format.
		/// </summary>
		string NameFormat { get; set; }

		/// <summary>
		/// Gets or sets event description format.
		/// </summary>
		string DescriptionFormat { get; set; }

		/// <summary>
		/// Gets or sets the event group key format.
		/// </summary>
		string GroupKeyFormat { get; set; }

		/// <summary>
		/// Gets or sets the start date format.
		/// </summary>
		string StartFormat { get; set; }

		/// <summary>
		/// Gets or sets the end date format.
		/// </summary>
		string EndFormat { get; set; }

		/// <summary>
		/// Gets or sets a formats to try parsing the format text with.
		/// </summary>
		string[] DateParseFormats { get; set; }
	}
}
