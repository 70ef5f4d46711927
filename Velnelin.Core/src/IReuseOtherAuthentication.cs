namespace Velnelin.Core {
	/// <summary>
	/// The outgoing server logs in with the credentials of the incoming server.
	/// </summary>
	public interface IReuseOtherAuthentication : IServerAuthentication {
	}
}
