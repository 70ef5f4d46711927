/*
 * Named import action whose Execute returns an array of transport accounts.
 */
namespace Velnelin.Core {
	public interface IAccountImportAction {
		string Name { get; }
		ITransportAccount[] Execute();
	}
}
