/*
 * Builds transport accounts from the descriptions it lists. An account can be created from a type
 * id or a description object, optionally seeded with a property collection, and then passed to
 * Configure together with a controller and a mode.
 */
namespace Velnelin.Core {
	using System;

	/// <summary>
	/// Creates, configures and imports transport accounts.
	/// </summary>
	public interface ITransportAccountProvider {
		ITransportAccountDescriptions AccountDescriptions { get; }

		ITransportAccount CreateAccount(Guid accountTypeId);
		ITransportAccount CreateAccount(ITransportAccountDescription accountDescription);
		ITransportAccount CreateAccount(Guid accountTypeId, IPropertyCollection data);
		ITransportAccount CreateAccount(ITransportAccountDescription accountDescription, IPropertyCollection data);

		ITransportAccount Configure(ITransportAccount account, IAccountConfigController controller, AccountConfigMode mode);
		IAccountImportAction[] ImportAccounts();
	}
}
