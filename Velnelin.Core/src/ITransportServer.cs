namespace Velnelin.Core {

	/// <summary>
	///		Provides an interface that represents a server.
	///	</summary>
	public interface ITransportServer : IAuthenticationProvider, IPropertySerializable {
		// Host name of the server.
		string Address { get; set; }

		// Port on which the server resides.
		int Port { get; set; }

		// Authentication object that is specific to the server type
		IServerAuthentication AuthenticationInfo { get; set; }

		// UseSSL can also be passed via the url.
		bool UseSSL { get; set; }
	}
}
