namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provide an interface of the topic event item parsing info.
	/// </summary>
	public interface ITopicEventItemParseInfo
	{
		/// <summary>
		/// Gets or sets the name format.
		/// </summary>
		string NameFormat { get; set; }

		/// <summary>
		/// Gets or sets the description format.
		/// </summary>
		string DescriptionFormat { get; set; }

		/// <summary>
		/// Gets a collection of field parsing info.
		/// </summary>
		ITopicEventItemFieldParseInfoCollection FieldFormats { get; }
	}
}
