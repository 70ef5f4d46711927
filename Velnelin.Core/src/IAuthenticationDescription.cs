/*
 * Describes an authentication by Guid, its implementing Type and a description string.
 */
using System;

namespace Velnelin.Core {
	public interface IAuthenticationDescription {
		Guid Id { get; }
		Type AuthenticationType { get; }
		string Description { get; }
	}
}
