namespace Velnelin.Core {
	using System;

	/// <summary>
	///		Provides a pluggable "tram" for moving data between the client and
	///		the server.
	/// </summary>
	public interface ITransportAccount : IPropertySerializable {
		// The account type.
		ITransportAccountDescription Description { get; }

		// Text description optinally defined by the protocol author.
		string HumanReadableUserName { get; set; }

		// User specified account name.
		string Name { get; set; }

		// Whether or not the account is active.
		bool Active { get; set; }

		// The account's UUID
		Guid Id { get; }

		/// <summary>
		/// Clone returns a new account, while Initialize copies the state of another account into
		/// this one.
		/// </summary>
		ITransportAccount Clone();
		void Initialize(ITransportAccount account);
	}
}
