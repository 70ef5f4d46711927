/*
 * Reports a transport outcome with overall success and failure reasons. The succeeded part holds
 * its messages, and the failed part holds failures that each pair a reason with one message.
 */
namespace Velnelin.Core {
	using System.Collections.Generic;

	public interface ITransportResult {
		ITransportSucceeded Succeeded{get;}
		ITransportFailed Failed{get;}
		string GeneralSuccessReason{get;}
		string GeneralFailureReason{get;}
	}

	public interface ITransportSucceeded {
		string Reason{get;}
		IEnumerable<IMessage> Messages{get;}
	}

	public interface ITransportFailed {
		string Reason{get;}
		IEnumerable<ITransportFailure> Failures{get;}
	}

	public interface ITransportFailure {
		string Reason{get;}
		IMessage Message{get;}
	}
}
