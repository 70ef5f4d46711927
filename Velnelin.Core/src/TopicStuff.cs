/*
 * Bit flags that select kinds of topic content, and they can be combined.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum TopicStuff {
		None = 0,
		Data = 1 << 0,
		MetaData = 1 << 1,
		Messages = 1 << 2,
		Folders = 1 << 3,
		Contacts = 1 << 4,
		SpamKnowledge = 1 << 5
	}
}
