namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the topic event item field parsing info.
	/// </summary>
	public interface ITopicEventItemFieldParseInfo
	{
		/// <summary>
		/// Gets or sets the field format.
		/// </summary>
		string Format { get; set; }

		/// <summary>
		/// Gets or sets the field name.
		/// </summary>
		/// <remarks>
		/// Field name should start with lower case, e.g. placeName. Topic item renderer
		/// will prepend set as suffix, e.g. placeNameSet.
		/// </remarks>
		string FieldName { get; set; }
	}
}
