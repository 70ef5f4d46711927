/*
 * Identifies pop-before-SMTP authentication by a fixed id. It carries no settings, so Deserialize
 * reads nothing and Serialize returns null.
 */
using System;

namespace Velnelin.Core {
	public class PopBeforeSmtpAuthentication : IPBSAuthentication {
		public static readonly Guid Id = new Guid( "cd9499b8-199a-451f-82a6-c126073d2007" );

		Guid IServerAuthentication.Id {
			get { return Id; }
		}

		public void Deserialize( IPropertyCollection collection ) {
		}

		public IPropertyCollection Serialize() {
			return null;
		}
	}
}
