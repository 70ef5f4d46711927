namespace Velnelin.Core {
	using System;

	/// <summary>
	/// Describes provider of transport account.
	/// </summary>
	public interface ITransportAccountDescription : IPropertySerializable {
		// Unique id of account type
		Guid AccountTypeId { get; }

		// Description of account type
		string Description { get; }

		// Identity of transport account
		ITransportAccountDescription Identity { get; }
	}
}
