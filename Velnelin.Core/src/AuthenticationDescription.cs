using System;

namespace Velnelin.Core {
	/// <summary>
	/// Names one authentication kind a server offers: its id, the interface it implements and a text.
	/// </summary>
	public class AuthenticationDescription : IAuthenticationDescription {
		private readonly Guid id_;
		private readonly Type authenticationType_;
		private readonly string description_;

		public AuthenticationDescription( Guid id, Type authenticationType, string description ) {
			id_ = id;
			authenticationType_ = authenticationType;
			description_ = description;
		}

		public Guid Id {
			get { return id_; }
		}

		public Type AuthenticationType {
			get { return authenticationType_; }
		}

		public string Description {
			get { return description_; }
		}
	}
}
