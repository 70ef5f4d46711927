/*
 * A named, persistent record that ties a document of some kind, and its settable file path, to a
 * topic at an event date.
 */
namespace Velnelin.Core {
	using System;

	using Velnelin.Core.Messages;

	/// <summary>
	/// Topic document event. 
	/// </summary>
	public interface ITopicDocumentEvent : INamedPersistentContent {
		DocumentKind DocumentKind { get; }
		ITopic Topic { get; }
		string FilePath { get; set; }
		DateTime EventDate { get; }
	}
}
