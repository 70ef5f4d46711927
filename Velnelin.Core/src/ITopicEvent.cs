namespace Velnelin.Core {
	using System;
	using System.Drawing;
	using Velnelin.Core.Topics;

	/// <summary>
	/// Topic Event is a key module in data Federation programming model. It's main responsibility
	/// is data consolidation which allow converting data model for current application
	/// to data model specific to current topic.
	///
	/// Each topic contains several events. Each event reorganizes topical content to represent
	/// data in specific way. For example, we can represent number of email messages as
	/// counts (total, read, etc), as clusters (by sender, date) or as list of messages.
	///
	/// Event reads eny amount and form of data and decides what data have to be read, converted,
	/// cached and send to topic event listener (usually topic viewer).
	///
	/// Topic event itself manages lifetime of topic event - subscription to data sources,
	/// discovery of necessary data sources, import of data from source to topic native data
	/// structures, flow of data to viewer, etc.
	///
	/// Topic event has topic event descriptor associated with it. It describes how to 
	/// represent final data to event listener (probably topic viewer). For example, viewer wants
	/// to have only total number of events, descriptor could contain data source (folder) and data
	/// item type (message topic) and event operatation (count). Alternatively it can contain
	/// topic event item descriptors describing how each individual event item have to be consolidated.
	/// For example, event can get url, title and favicon as source data, but viewer is interested
	/// only in showing results - so lets make title as primary field(s), favicon as secondary
	/// field and have url as 'hidden' field, accessible only by expression value nodes.
	///
	/// Combination of topic event and topic event descriptor provides viewer with easy to configure
	/// object - bag with external data under some uniform set of names;
	/// name.subname.subname&lt;.value&gt;.namingProperties
	///
	/// For example:
	/// total&lt;.value&gt;.unread&lt;.value&gt;   - where value can be either path to subnodes
	/// of either text constant. numbers are text values too;
	///
	/// </summary>

	public interface ITopicEvent : INamedPersistentContentGroup {
		/// <summary>
		/// Bits may be combined, for example SystemGenerated together with HasAttachments.
		/// </summary>
		TopicEventFlags EventFlags { get; }

		/// <summary>
		/// GroupKey gathers events into groups; ITopicEventItem caches it from its descriptor.
		/// </summary>
		string GroupKey { get; }
		/// <summary>
		/// Settable, so a saver can clear the flags after it writes the changes.
		/// </summary>
		TopicEventDirtyFlags DirtyFlags { get; set; }
		ITopicEventDescriptor Descriptor { get; }
		ITopicEventItemCollection Items { get; }
		IPeriod Period { get; set; }
		/// <summary>
		/// A single state value, unlike the combinable MessageFlags.
		/// </summary>
		MessageState MessageState { get; set; }
		Image Image { get; }

		/// <summary>
		/// Settable here, but only readable on ITopicEventItem.
		/// </summary>
		Guid SourceMessageId { get; set; }
		/// <summary>
		/// The owning topic, which is transient and not stored as part of the event.
		/// </summary>
		ITopic TransientParent { get; }
	}
}
