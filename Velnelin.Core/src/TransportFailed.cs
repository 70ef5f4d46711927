/*
 * Records a transport failure reason and a list of individual failures. Outside callers see the
 * list only as an enumerable, while code in the assembly adds to it through the internal list.
 */
using System.Collections.Generic;
namespace Velnelin.Core {
	internal class TransportFailed : ITransportFailed {
		public TransportFailed() {
			this.reason_ = null;
			this.failures_ = new List<ITransportFailure>();
		}

		public string Reason {
			get { return this.reason_; }
			internal set { this.reason_ = value; }
		}

		IEnumerable<ITransportFailure> ITransportFailed.Failures {
			get { return this.failures_; }
		}

		internal IList<ITransportFailure> Failures {
			get { return this.failures_; }
		}

		private string reason_;
		private IList<ITransportFailure> failures_;
	}
}
