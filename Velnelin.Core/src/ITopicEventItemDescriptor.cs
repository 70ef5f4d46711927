namespace Velnelin.Core {
	using System.Drawing;

	using Velnelin.Core;

	/// <summary>
	/// Descriptor element describes data sources, necessary data type consolidations
	/// and filtering related to a particular topic event type.
	/// 
	/// For example topic event descriptor for messages contains list of event descriptor items
	/// each target another message field.
	///
	/// Event item descriptor may contain multiple consolidations.
	/// </summary>
	public interface ITopicEventItemDescriptor : INamedPersistentContent, ISupportXmlImportExport {
		Image Image { get; set; }

		ITopicEventDescriptor EventDescriptor { get; }
		/// <summary>
		/// Each item descriptor holds its own rules to filter what it gathers.
		/// </summary>
		IRuleCollection Rules { get; }
		/// <summary>
		/// Lookup by name is available through the collection's string indexer.
		/// </summary>
		ITopicEventItemFieldDescriptorCollection FieldDescriptors { get; }
	}
}
