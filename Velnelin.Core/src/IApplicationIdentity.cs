/*
 * Identifies the application by a Guid and reports an integer database version.
 */
using System;

namespace Velnelin.Core {
	public interface IApplicationIdentity {
		Guid Id { get; }
		int DatabaseVersion { get; }
	}
}
