using System;

namespace Velnelin.Core {
	public class ReuseOtherAuthentication : IReuseOtherAuthentication {
		public static readonly Guid Id = new Guid( "5b2f8e61-0d4a-4c97-b3e8-7a1c6d9f2e40" );

		Guid IServerAuthentication.Id {
			get { return Id; }
		}

		/// <summary>
		/// The credentials live on the other server, so there is nothing to read or write here.
		/// </summary>
		public void Deserialize( IPropertyCollection collection ) {
		}

		public IPropertyCollection Serialize() {
			return null;
		}
	}
}
