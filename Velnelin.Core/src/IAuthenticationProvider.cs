/*
 * Lists the available authentications and creates a server authentication from one's Guid.
 */
using System;

namespace Velnelin.Core {
	public interface IAuthenticationProvider {
		IAuthenticationDescriptions Authentications { get; }
		IServerAuthentication CreateAuthentication(Guid authId);
	}
}
