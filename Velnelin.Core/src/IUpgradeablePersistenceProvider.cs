/*
 * A persistence provider that can upgrade its database from one numbered version to another.
 */
namespace Velnelin.Core {
	public interface IUpgradeablePersistenceProvider {
		void UpgradeDatabase(int currentVersion, int newVersion);
	}
}
