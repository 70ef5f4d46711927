namespace Velnelin.Core {
	using System;

	/// <summary>
	///		Stores authentication information.
	/// </summary>
	public interface IServerAuthentication : IPropertySerializable {
		// Unique id of authentication information implementation
		Guid Id { get; }
	}
}
