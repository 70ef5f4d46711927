/*
 * Result of validating a transport account, exposing only a text description.
 */
namespace Velnelin.Core {
	public interface IAccountConfigResult {
		string Description { get; }
	}
}
