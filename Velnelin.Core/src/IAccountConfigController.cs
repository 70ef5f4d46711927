/*
 * Configures a transport account in Edit or Create mode and validates it into a result.
 */
namespace Velnelin.Core {
	public interface IAccountConfigController {
		bool Configure( IPluginContext pluginContext, ITransportAccount account, AccountConfigMode mode );
		IAccountConfigResult ValidateAccount( ITransportAccount account );
	}
}
