namespace Velnelin.Core {
	using System;

	[Flags]
	public enum MessageFlags {
		None = 0,
		Read = 1 << 0,
		Forwarded = 1 << 1,
		Replied = 1 << 2,
		Draft = 1 << 3,
		ReadyToSend = 1 << 4,
		Sent = 1 << 5,
		Imported = 1 << 6,
		Categorized = 1 << 7,
		Reply = 1 << 8,
		Forward = 1 << 9,
		Spam = 1 << 10,
		PhishOnly = 1 << 11,
		/// <summary>
		/// Phish is Spam plus PhishOnly, so a test for Spam also matches phishing mail.
		/// </summary>
		Phish = Spam | PhishOnly,
		/// <summary>
		/// The message is held on a server and not in the local store.
		/// </summary>
		Remote = 1 << 12,
		/// <summary>
		/// The message is not to be saved yet (saving is done in bulk later).
		/// </summary>
		SuppressSaving = 1 << 13
	}
}
