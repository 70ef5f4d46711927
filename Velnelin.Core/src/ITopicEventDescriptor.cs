namespace Velnelin.Core {
	using System;
	using System.Drawing;
	using Velnelin.Core.Topics;

	/// <summary>
	/// Topic Event descriptor describes a flow of data from event source to event stream
	/// and ultimately to a viewer.
	/// 
	/// Descriptor defines event type, consolidation required and representation types
	/// required. Descriptor check topic metadata to carry real checks.
	/// 
	/// Event type describes the nature of topic event data. Topic events may represent 
	/// sequential data that ezists in same or different data sources. For example
	/// reading for upcoming email messages into event will do sequential data joining
	/// by time from inbox and contacts folders. 
	/// 
	/// Events may represent different types of reading - reading _all_ data from the 
	/// selected date for example.
	/// 
	/// Each event description subtype describes specific event type.
	/// 
	/// Data consolidation describes practical form of data usage. It describes how
	/// next data fields will show up. \
	///
	/// It may want individual event details or consolidations by sender, time or event property.
	/// Several consolidations can exist at same time.
	/// 
	/// Data representation define presentational details of
	/// a particular data type. How to round a number, whether it's
	/// a string or binary data. After all representation types are defined JIT compiler should
	/// be able to write native code and compile it to provide maximum possible performance.
	///
	/// For example, data consolidation may require counting all messages, skipping particular
	/// folders, while next event consolidation may represent all the same data in source only in folders
	/// with specified contact present as a sender or recipient.
	/// 
	/// Whenever a set of events could be represented as a numeric or string it's a data consolidation step.
	/// Whenever a value is used in a topic view it is a representation/presentational data stage
	/// 
	/// Descriptor would be sent to topic event collector to open necessary links and start generation
	/// of proper data modules integrating source collector in requested way.
	/// </summary>
	public interface ITopicEventDescriptor : INamedPersistentContent, ISupportXmlImportExport {
		/// <summary>
		/// TimeSpan covers a period in the past, while PointInTime is a current value that builds
		/// up history.
		/// </summary>
		TopicEventDescriptorType Type { get; }
		Image Image { get; set; }
		ITopic Topic { get; }

		/// <summary>
		/// Settable, so a change should also set the MessageDescriptor dirty flag.
		/// </summary>
		TopicEventMessageDescriptor MessageDescriptor { get; set; }
		ITopicEventItemDescriptorCollection ItemDescriptors { get; }
		/// <summary>
		/// Combines the Image, MessageDescriptor and ItemDescriptors bits.
		/// </summary>
		TopicEventDescriptorDirtyFlags DirtyFlags { get; set; }
	}

	public enum TopicEventDescriptorType {
		/// <summary>
		/// Time period in the past is represented by event
		/// Ex: messages from the beginning of the day
		/// </summary>
		TimeSpan = 0,

		/// <summary>
		/// Point in time with growing history
		/// Ex: Current weather
		/// </summary>
		PointInTime = 1
	}
}
