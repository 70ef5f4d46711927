namespace Velnelin.Core {
	/// <summary>
	/// Describes one field of a topic event item: a named persistent content that can be written
	/// to and read from a property tree.
	/// </summary>
	public interface ITopicEventItemFieldDescriptor : INamedPersistentContent, ISupportXmlImportExport {
	}
}
