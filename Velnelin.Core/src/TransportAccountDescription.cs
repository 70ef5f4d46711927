using System;

namespace Velnelin.Core {
	/// <summary>
	/// Base of the concrete account descriptions: the id and text come from the derived class, and
	/// the description stands for itself.
	/// </summary>
	public abstract class TransportAccountDescription : ITransportAccountDescription {
		public Guid AccountTypeId {
			get { return DoGetId(); }
		}

		public string Description {
			get { return DoGetDescription(); }
		}

		public ITransportAccountDescription Identity {
			get { return this; }
		}

		protected abstract Guid DoGetId();
		protected abstract string DoGetDescription();

		public abstract void Deserialize( IPropertyCollection collection );
		public abstract IPropertyCollection Serialize();
	}
}
