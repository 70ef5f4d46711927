namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// A read-only view of the field parse infos of a topic event item; items are added through the
	/// concrete collection.
	/// </summary>
	public interface ITopicEventItemFieldParseInfoCollection : IReadOnlyCollection<ITopicEventItemFieldParseInfo>
	{
	}
}
