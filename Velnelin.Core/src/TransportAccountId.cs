using System;

namespace Velnelin.Core {
	/// <summary>
	/// Account type ids of the stock transports; they are persisted with every account.
	/// </summary>
	public static class TransportAccountId {
		public static readonly Guid POP3 = new Guid( "4e7a4d1c-3f0b-4c52-9a61-2b8f0d5e7c13" );
		public static readonly Guid RSS = new Guid( "a3c5e2f4-6b18-4d7e-8f20-91d4b6c3e5a7" );
	}
}
